// The game scene, built in code (no engine scene can be had): every object the scripts reference,
// with its components and the serialized values they read, in their plainest working form.
using System;
using System.Linq;
using NendUnityPlugin.AD;
using UnityEngine;

public static class GameScene
{
	public static readonly string[] Lucks = { "大吉", "中吉", "小吉", "吉", "凶" };

	public static Shell Build()
	{
		Shell s = new Shell();
		// GameManager's object comes first, so its Awake has loaded the save before other scripts read it.
		GameObject gmObj = s.Obj("GameManager", tag: "GameController");
		GameManager gm = gmObj.AddComponent<GameManager>();
		AudioSource bgm = s.Obj("BGM", gmObj).AddComponent<AudioSource>();
		AudioSource se = s.Obj("SE", gmObj).AddComponent<AudioSource>();
		GameObject nendObj = s.Obj("Nend", gmObj), admobObj = s.Obj("AdMob", gmObj);

		// Character atlases: three types (select pages) of six characters.
		GameObject atlases = s.Obj("Atlases");
		Func<string, UIAtlas> atlas = n => s.Obj(n, atlases).AddComponent<UIAtlas>();
		var cTypeAtlas = Enumerable.Range(0, 3).Select(t => new Atlass { atlas = Enumerable.Range(0, 6).Select(n => atlas("chara" + t + "_" + n)).ToArray() }).ToArray();

		GameObject ui = s.Obj("UI");
		// ---- title ----
		GameObject title = s.Obj("Title", ui);
		s.Add<Title>(title, "HighScore", s.Label("HighScore", title), "ALLRank", s.Label("AllRank", title));
		UILabel dispBest = s.Label("Best", title), dispRank = s.Label("Rank", title), coinLabel = s.Label("MyCoin", title);
		GameObject luckFrame = s.Obj("LuckFrame", title);
		UILabel dispLuck = s.Label("Luck", luckFrame);

		// ---- dialogs ----
		GameObject dialogObj = s.Obj("Dialog", ui);
		Dialog dialog = dialogObj.AddComponent<Dialog>();
		GameObject selectInitP = s.Obj("SelectInitPanel", dialogObj, false), selectP = s.Obj("SelectPanel", dialogObj, false);
		GameObject pauseP = s.Obj("PausePanel", dialogObj, false), resultP = s.Obj("ResultPanel", dialogObj, false);
		GameObject fortuneP = s.Obj("FortunePanel", dialogObj, false), settingP = s.Obj("SettingPanel", dialogObj, false);
		s.Set(dialog, "selectInitP", selectInitP, "selectP", selectP, "pauseP", pauseP, "resultP", resultP, "otherPs", new[] { fortuneP, settingP });
		s.Modal(selectInitP, selectP, pauseP, resultP, fortuneP, settingP);

		s.Button("start", title, gm.CharacterSelect);
		UIButton luckBtn = s.Button("luck", title, () => fortuneP.SetActive(true));
		s.Button("setting", title, () => settingP.SetActive(true));
		s.Button("ranking", title, gm.ShowRanking);
		s.Button("line", title, gm.OnLINE);
		s.Button("twitter", title, gm.OnTwitter);

		// First pick: six type-0 characters, then a confirm panel.
		SelectInit selectInit = selectInitP.AddComponent<SelectInit>();
		GameObject initChoice = s.Obj("Choice", selectInitP), initConfirm = s.Obj("Confirm", selectInitP, false);
		s.Set(selectInit, "selectP", initChoice, "confirmP", initConfirm,
			"mainSelect", s.Sprite("MainMark", initChoice, "mark1", false).transform, "subSelect", s.Sprite("SubMark", initChoice, "mark2", false).transform,
			"selectBtns", Enumerable.Range(0, 6).Select(i => s.Button(i.ToString(), initChoice, selectInit.OnSelect, i * 100)).ToArray());
		s.Button("reselect", initConfirm, selectInit.OnReSelect);
		s.Button("ok", initConfirm, selectInit.OnStart);

		BuildSelect(s, selectP, gm);

		// Pause and result.
		Play play = null;
		s.Button("resume", pauseP, () => play.OnResume());
		s.Button("home", pauseP, () => play.OnBackHome());
		s.Button("line", pauseP, gm.OnLINEPLAY);
		s.Button("twitter", pauseP, gm.OnTwitterPLAY);
		GameObject luckBonus = s.Obj("LuckBonus", resultP);
		s.Add<Result>(resultP, "luckBonus", luckBonus, "bonus", s.Label("Bonus", luckBonus), "coin", s.Label("Coins", resultP),
			"enemy", s.Label("Enemies", resultP), "sum", s.Label("Score", resultP), "high", s.Label("Best", resultP));
		s.Button("retry", resultP, gm.ResultRetry);
		s.Button("home", resultP, gm.ResultBackHome);
		s.Button("line", resultP, gm.OnLINERESULT);
		s.Button("twitter", resultP, gm.OnTwitterRESULT);

		BuildFortune(s, fortuneP, gm);

		Setting setting = settingP.AddComponent<Setting>();
		s.Set(setting, "bgmLabel", s.Label("BGM", settingP), "seLabel", s.Label("SE", settingP));
		s.Button("bgm", settingP, setting.OnOffBGM);
		s.Button("se", settingP, setting.OnOffSE);
		s.Button("close", settingP, dialog.OnCloseDialog);

		play = BuildPlay(s, cTypeAtlas, atlas);

		string[] bgmNames = Enum.GetNames(typeof(GameManager.Audio)).Where(n => n != "stop").ToArray();
		Func<string, AudioClip> clip = n => new AudioClip(n);
		s.Set(gm, "nowAudio", GameManager.Audio.stop, "audioBGM", bgm, "audioSE", se,
			"clipBGM", bgmNames.Select(clip).ToArray(), "coinSE", clip("coin"), "attackSE", clip("attack"), "jumpSE", clip("jump"),
			"damageSE", clip("damage"), "gameOverSE", clip("gameover"), "omikujiSE", clip("omikuji"),
			"badSE", clip("bad"), "goodSE", clip("good"), "vGoodSE", clip("verygood"),
			"title", title, "luckBtn", luckBtn.gameObject, "select", selectP.GetComponent<Select>(), "play", play, "dialog", dialog,
			"luckBonus", new[] { 50, 30, 20, 10, 0 }, "lucks", Lucks,
			"types", new[] { "ノーマル", "おしゃれ", "スペシャル" }, "charaNames", new[] { "しろ", "くろ", "みけ", "とら", "ぶち", "さば" },
			"anLockFlags", Enumerable.Range(0, 3).Select(t => new AnLockFlag()).ToArray(),
			"anLockValues", new[] { 100, 300, 1000 }.Select(p => new AnLockValue { values = Enumerable.Repeat(p, 6).ToArray() }).ToArray(),
			"dispLuckFrame", luckFrame, "dispLuck", dispLuck, "dispBest", dispBest, "dispRank", dispRank, "myCoinLabel", coinLabel,
			"nendObj", nendObj, "admobObj", admobObj, "nendBanner", nendObj.AddComponent<NendAdBanner>(),
			"admobBanner", admobObj.AddComponent<AdMobBanner>(), "admobInter", admobObj.AddComponent<AdMobBannerInterstitial>());
		return s.Load();
	}

	private static void BuildSelect(Shell s, GameObject panel, GameManager gm)
	{
		Select select = panel.AddComponent<Select>();
		GameObject choice = s.Obj("Choice", panel), confirm = s.Obj("Confirm", panel, false);
		GameObject buttons = s.Obj("Buttons", confirm), failed = s.Obj("Failed", confirm, false);
		GameObject comingSoon = s.Obj("ComingSoon", choice, false);
		s.Label("Soon", comingSoon, "coming soon");
		GameObject slotAtlases = s.Obj("SlotAtlases", panel);
		Func<int, string, UISprite> slotSprite = (i, n) => s.Sprite(n + i, choice, n, x: i * 100);
		UISprite[] frames = Enumerable.Range(0, 6).Select(i => slotSprite(i, "priceFrame")).ToArray();
		s.Set(select, "myCoin", s.Label("MyCoin", choice), "nowPage", s.Label("Page", choice), "choiceP", choice, "confirmP", confirm,
			"comingSoon", comingSoon, "pageMax", 3,
			"mainSP", s.Sprite("LeadPreview", choice, "chara"), "subSP", s.Sprite("PartnerPreview", choice, "chara"),
			"mainBSP", s.Sprite("MainTab", choice, "tab"), "subBSP", s.Sprite("SubTab", choice, "tab"),
			"mainTagSP", s.Sprite("MainTag", choice, "cselect1_on"), "subTagSP", s.Sprite("SubTag", choice, "cselect2_off"),
			"mainBtn", s.Button("main", choice, select.OnMain), "subBtn", s.Button("sub", choice, select.OnSub),
			"LB", s.Button("left", choice, select.OnLeft), "RB", s.Button("right", choice, select.OnRight),
			"mainSelect", s.Sprite("MainMark", choice, "mark1").transform, "subSelect", s.Sprite("SubMark", choice, "mark2").transform,
			"selectMark", s.Sprite("SelectMark", choice, "mark").transform,
			"charaSPs", Enumerable.Range(0, 6).Select(i => slotSprite(i, "chara")).ToArray(),
			"charaFaceSPs", Enumerable.Range(0, 6).Select(i => slotSprite(i, "face")).ToArray(),
			"charaBackSPs", Enumerable.Range(0, 6).Select(i => slotSprite(i, "back")).ToArray(),
			"valueFrame", frames, "charaValue", frames.Select((f, i) => s.Label("price" + i, f.gameObject)).ToArray(),
			"charaAtlas", Enumerable.Range(0, 6).Select(i => s.Obj("slot" + i, slotAtlases).AddComponent<UIAtlas>()).ToArray(),
			"selectBtns", Enumerable.Range(0, 6).Select(i => s.Button(i.ToString(), choice, select.OnSelect, i * 100)).ToArray(),
			"confirmAtlas", s.Obj("ConfirmAtlas", slotAtlases).AddComponent<UIAtlas>(),
			"confirmFace", s.Sprite("Face", confirm, "face1"), "confirmValue", s.Label("Price", confirm),
			"confirmLabel", s.Label("Text", confirm, "このキャラクターを解放しますか？"), "confirmBtns", buttons, "FailedBtn", failed);
		s.Button("play", choice, select.OnStart);
		s.Button("yes", buttons, select.OnAnLockConfirm);
		s.Button("no", buttons, select.HideConfirm);
		s.Button("back", failed, select.OnAnLockFailedConfirm);
	}

	private static void BuildFortune(Shell s, GameObject panel, GameManager gm)
	{
		Animation anime = s.Add<Animation>(panel, "length", 1.5f, "events", new[] { new AnimationEvent { time = 0.3f, functionName = "oneShotSE" } });
		Fortune fortune = panel.AddComponent<Fortune>();
		GameObject ui = s.Obj("UI", panel), divine = s.Obj("Divine", ui), notEnough = s.Obj("NotEnough", ui, false);
		GameObject omikuji = s.Obj("Omikuji", panel), paper = s.Obj("Paper", panel, false);
		GameObject box = s.Sprite("Box", omikuji, "box").gameObject, stars = s.Obj("Stars", paper);
		for (int i = 0; i < 5; i++) s.Sprite("star" + i, stars, "star");
		s.Set(fortune, "CPercents", new[] { 50f, 50f }, "FPercents", new[] { 10f, 20f, 30f, 25f, 15f },
			"omikuji", omikuji, "paper", paper, "ui", ui, "divineUI", divine, "notEnoughUI", notEnough,
			"kuji", s.Sprite("Kuji", box, "kuji").transform, "box", box.transform, "omikujiAnime", anime,
			"FortuneText", s.Label("Fortune", paper), "uiText", s.Label("Price", divine), "myCoin", s.Label("MyCoin", ui),
			"starGrid", stars.AddComponent<UIGrid>(), "FortuneSP", s.Sprite("FortuneSprite", paper, ""),
			"CharaSP", s.Sprite("CharaSprite", paper, ""), "omikujiBox", box.AddComponent<TweenPosition>());
		s.Label("Text", notEnough, "エンが足りません！");
		s.Button("divine", divine, fortune.OnDivine);
		s.Button("close", divine, fortune.CloseDivine);
		s.Button("ok", notEnough, fortune.ConfirmFailed);
		s.Button("close", paper, fortune.CloseDivine);
		s.Button("line", paper, gm.OnLuckLINE);
		s.Button("twitter", paper, gm.OnLuckTwitter);
	}

	private static Play BuildPlay(Shell s, Atlass[] cTypeAtlas, Func<string, UIAtlas> atlas)
	{
		GameObject playObj = s.Obj("Play", active: false);
		Play play = playObj.AddComponent<Play>();
		GameObject hud = s.Obj("HUD", playObj), labelFrame = s.Obj("LabelFrame", hud, false);
		s.Add<MyButton>(s.Button("jump", hud, null).gameObject, "target", play);
		UIButton pause = s.Button("pause", hud, play.OnPause);

		GameObject moves = s.Obj("Moves", playObj);
		GameObject mainObj = s.Obj("MainChara", moves, tag: "Main"), subObj = s.Obj("SubChara", moves);
		GameObject mainBody = s.Obj("MainBody", mainObj), subBody = s.Obj("SubBody", subObj);
		UISprite mainSmoke = s.Sprite("MainSmoke", mainObj, "smoke"), subSmoke = s.Sprite("SubSmoke", subObj, "smoke");
		MainCharacter main = s.Add<MainCharacter>(mainObj, "myRigid2d", mainObj.AddComponent<Rigidbody2D>(),
			"myCollider", s.Collider(mainObj, false), "mySP", s.Add<UISprite>(mainBody, "spriteName", "run"),
			"subSP", s.Add<UISprite>(subBody, "spriteName", "run"), "myFace", s.Sprite("MainFace", mainObj, "face1"),
			"mySmokeSP", mainSmoke, "subSmokeSP", subSmoke, "mySPA", mainBody.AddComponent<UISpriteAnimation>(),
			"subSPA", subBody.AddComponent<UISpriteAnimation>(), "tweenA", s.Add<TweenAlpha>(mainBody, "enabled", false),
			"jumpPower", new Vector2(0, 900));
		EndLine endLine = s.Obj("EndLine", moves, x: -700).AddComponent<EndLine>();
		s.Collider(endLine.gameObject);
		s.Collider(s.Obj("Hole", moves, tag: "GameOver", y: -700));
		GameObject effect = s.Obj("DamageEffect", moves, false);
		effect.transform.localScale = Vector3.zero;
		s.Add<UISprite>(effect, "spriteName", "hit");
		s.Add<DamageEffect>(effect, "myTrans", effect.transform);

		GameObject bg = s.Obj("Background", playObj);
		MoveBg moveBg = s.Add<MoveBg>(bg, "speed", 10f, "bg1", s.Sprite("bg1", bg, "bg").transform, "bg2", s.Sprite("bg2", bg, "bg", x: 1300).transform);

		Func<string, GameObject[]> extras = n => Enumerable.Range(0, 6).Select(i => s.Obj(n + i, moves, false)).ToArray();
		Func<string, GameObject[]> randoms = n => Enumerable.Range(0, 4).Select(i => s.Obj(n + i, moves, false)).ToArray();
		PlayObjects objects = BuildPlayObjects(s, moves);
		s.Set(play, "moveSpeed", new Vector2(400, 0), "normalTS", 1f, "feverTS", 1.5f,
			"LabelFrame", labelFrame, "LabelSP", s.Sprite("Label", labelFrame, "gamestart"),
			"IPlasterM", s.Sprite("MainIconPlaster", hud, "plaster").gameObject, "IPlasterS", s.Sprite("SubIconPlaster", hud, "plaster").gameObject,
			"PauseBtn", pause, "coinLabel", s.Label("Coins", hud), "enemyLabel", s.Label("Enemies", hud),
			"mainISP", s.Sprite("MainIcon", hud, "icon0"), "subISP", s.Sprite("SubIcon", hud, "icon1"),
			"PObject", objects, "moveBG", moveBg, "movesTransform", moves.transform, "blackBack", s.Sprite("BlackBack", moves, "black", false).gameObject,
			"extrasL", extras("extraL"), "extrasR", extras("extraR"), "extraLRandoms", randoms("extraLRandom"), "extraRRandoms", randoms("extraRRandom"),
			"extraL0_5", s.Obj("extraL0_5", moves), "extraR0_5", s.Obj("extraR0_5", moves), "extraL2_4", s.Obj("extraL2_4", moves),
			"extraR2_4", s.Obj("extraR2_4", moves), "extraL3_4", s.Obj("extraL3_4", moves), "extraR3_4", s.Obj("extraR3_4", moves),
			"mainAtlas", atlas("MainAtlas"), "subAtlas", atlas("SubAtlas"), "cTypeAtlas", cTypeAtlas,
			"main", main, "mainTrans", mainObj.transform, "subTrans", subObj.transform,
			"mainPlaster", s.Sprite("MainPlaster", mainObj, "plaster", false).gameObject,
			"subPlaster", s.Sprite("SubPlaster", subObj, "plaster", false).gameObject, "damageEffect", effect,
			"mainTR", s.Add<TweenRotation>(mainBody, "enabled", false), "subTR", s.Add<TweenRotation>(subBody, "enabled", false),
			"subFace", s.Sprite("SubFace", subObj, "face1"), "mainSmoke", mainSmoke.transform, "subSmoke", subSmoke.transform,
			"ItemRefAtlas", atlas("ItemAtlas"), "ItemAtlas", new[] { atlas("items"), atlas("items_sp") });
		s.Set(endLine, "mObjects", objects);
		return play;
	}

	private static PlayObjects BuildPlayObjects(Shell s, GameObject moves)
	{
		GameObject root = s.Obj("PlayObjects", active: false);
		PlayObjects objects = root.AddComponent<PlayObjects>();
		GameObject floors = s.Obj("Floors", root), items = s.Obj("Items", root), enemys = s.Obj("Enemys", root);
		GameObject fever = s.Obj("Fever", root, false);
		s.Collider(s.Obj("FeverEnd", fever, tag: "FeverEnd", x: 1000));
		s.Collider(s.Sprite("FeverFloor", fever, "fever_floor").gameObject).gameObject.tag = "Ignore";

		FloorEdit[] fEdit = new FloorEdit[8];
		for (int i = 0; i < fEdit.Length; i++)
		{
			GameObject f = s.Obj("Floor" + i, floors, tag: "Floor");
			fEdit[i] = s.Add<FloorEdit>(f, "center", s.Obj("Center", f).transform, "left", s.Obj("Left", f).transform,
				"right", s.Obj("Right", f).transform, "sprite", f.AddComponent<UISprite>(), "box", s.Collider(f, false),
				"end", s.Collider(f), "BoxSize", new Vector2(100, 40));
		}

		// The head is the enemy's own trigger (a stomp); its body is a Damage trigger.
		Func<GameObject, Type, string, Enemy> enemy = (go, type, sprite) =>
		{
			go.tag = "Enemy";
			GameObject body = s.Obj("Body", go, tag: "Damage", y: -20);
			Enemy e = (Enemy)go.AddComponent(type);
			s.Set(e, "myTrans", go.transform, "mySP", s.Add<UISprite>(go, "spriteName", sprite), "normalSP", sprite,
				"damageSP", sprite + "_d", "head", s.Collider(go), "body", s.Collider(body));
			return e;
		};
		GameObject coin = s.Obj("Coin", items, false, "Item");
		s.Add<Money>(coin, "mySprite", s.Add<UISprite>(coin, "spriteName", "coin"), "itemName", "coin", "effectName", "get");
		s.Collider(coin);
		enemy(s.Obj("Enemy1", enemys, false), typeof(StandEnemy), "enemy1");
		enemy(s.Obj("Enemy2", enemys, false), typeof(StandEnemy), "enemy2");
		// The flyer enters at the screen's right edge, so it moves with the view.
		GameObject fly = s.Obj("Fly", moves, false);
		s.Set(enemy(fly, typeof(FlyEnemy), "fly"), "mySPA", fly.AddComponent<UISpriteAnimation>());
		GameObject feverItem = s.Obj("FeverItem", root, false, "Item");
		s.Add<Fever>(feverItem, "mySprite", s.Add<UISprite>(feverItem, "spriteName", "fever"), "itemName", "fever", "effectName", "get");
		s.Collider(feverItem);

		// The fever character slides in from x -1200 and throws 5-coins from the coin layer.
		GameObject coins = s.Obj("FeverCoins", moves);
		GameObject coin5 = s.Obj("Coin5", coins, false, "Item");
		s.Add<Money5>(coin5, "mySprite", s.Add<UISprite>(coin5, "spriteName", "coin5"), "itemName", "coin5", "effectName", "get",
			"myRigid2d", coin5.AddComponent<Rigidbody2D>(), "powerX", -150f, "powerY", 400f);
		s.Collider(coin5);
		GameObject feverChara = s.Obj("FeverChara", moves, false, x: -1200, y: -100);
		FeverCharacter fc = s.Add<FeverCharacter>(feverChara, "myTrans", feverChara.transform, "coinParnt", coins.transform,
			"mySP", s.Add<UISprite>(feverChara, "spriteName", "fr_2"), "mySPA", s.Add<UISpriteAnimation>(feverChara, "enabled", false),
			"start", new Vector3(0, -50), "coin5", coin5.transform);

		Func<float[], Vector2[]> row = ys => ys.Select((y, i) => new Vector2((i - (ys.Length - 1) / 2f) * 80, y)).ToArray();
		ItemArray itArray = s.Add<ItemArray>(root, "arrays_3_1", row(new[] { 0f, 0, 0 }), "arrays_3_2", row(new[] { 0f, 40, 0 }),
			"arrays_3_3_a", row(new[] { 0f, 0, 0, 0 }), "arrays_3_3_b", row(new[] { 40f, 0, 40 }), "arrays_3_3_c", row(new[] { 0f, 40, 80 }),
			"arrays_8_1", row(new float[7]), "arrays_8_2_c", row(new[] { 0f, 40, 80, 120, 80, 40, 0 }),
			"arrays_8_2_d", row(new[] { 0f, 0, 0, 40, 40, 40, 80, 80 }), "arrays_j", row(new[] { 60f, 120, 60 }));
		EnemyArray enArray = s.Add<EnemyArray>(root, "arrays_1", new[] { 0f }, "arrays_2_180", new[] { -90f, 90 },
			"arrays_3_140", new[] { -140f, 0, 140 }, "arrays_4_160", new[] { -240f, -80, 80, 240 });
		s.Set(objects, "fixPosi", new Vector2(0, 80), "FloorNumberMax", fEdit.Length, "fEdit", fEdit,
			"items", items.transform, "enemys", enemys.transform, "fever", fever.transform, "fly", fly, "feverItem", feverItem,
			"feverChara", fc, "enPool", new Pool[2], "itArray", itArray, "enArray", enArray,
			"PosiY", new[] { -250f, -150f, -50f }, "EnemyPosiY", new[] { 60f, 60f }, "FlyPosiY", new[] { 150f, 250f });
		return objects;
	}
}
