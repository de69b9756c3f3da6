/*
 * Plays the game scene the way a player would, through the host's scene. Each test may seed saved
 * preferences with Saved and engine settings such as Application.systemLanguage, then starts the
 * scene with Game. It then feeds typed commands through Do: clicks on named buttons, waits in
 * seconds, and hits or collisions between named objects. It checks the printed output, UI texts
 * and sprites, and the game manager's fields. The stub AudioSource prints what it plays, so sounds
 * are asserted as text lines such as "[SE] jump".
 */
using System;
using System.IO;
using System.Linq;
using Kayac.Lobi.SDK;
using UnityEngine;
using Xunit;

// One test for each feature of the game scene, played through the host's scene and typed commands.
public class GameTests : SceneTest
{
	private static string Today { get { return DateTime.Today.ToString(); } }
	private Play play { get { return gm.play; } }
	/// <summary>
	/// Looked up again on each use, so after a second Game() it refers to the new scene's
	/// character.
	/// </summary>
	private MainCharacter main { get { return Obj("MainChara").GetComponent<MainCharacter>(); } }

	/// <summary>
	/// With no save and English, the title shows AdMob and best score 0, hides the fortune frame,
	/// and counts the first login as 1.
	/// </summary>
	[Fact]
	public void Launch_FirstInEnglish_ShowsTitleWithAdMobAndSignsUp()
	{
		Game();
		string run = output.ToString();
		Assert.Contains("[BGM] play bgmTop", run);
		Assert.Contains("[AdMob] banner shown", run);
		Assert.Contains("[Lobi] signed up as", run);
		Assert.Equal("0", Text("Title", "Best"));
		Assert.False(Active("LuckFrame"));
		Assert.Equal(1, gm.loginCount);
	}

	[Fact]
	public void Launch_JapaneseWithSave_ShowsNendSavedValuesAndSendsRanking()
	{
		Game();
		// Values saved between two starts; the second Game() in Japanese must read coins 120, best
		// 42 and stored luck 1, which shows as 中吉.
		Saved("PlayerPrefsMyCoin", 120, "PlayerPrefsBestScore", 42, "PlayerPrefsTodayLuck", 1);
		Application.systemLanguage = SystemLanguage.Japanese;
		Game();
		// The score send and the rank shown are only checked after this short wait.
		Do("wait 0.1");
		Assert.Contains("[nend] banner shown", output.ToString());
		Assert.DoesNotContain(Engine.Objects, o => o.name == "AdMob");
		Assert.Equal("42", Text("Title", "Best"));
		Assert.Equal("120", Text("Title", "MyCoin"));
		Assert.Equal("中吉", Text("LuckFrame", "Luck"));
		Assert.Contains("[Lobi] score 42 sent", output.ToString());
		Assert.Equal("1", Text("Title", "Rank"));
	}

	[Fact]
	public void DailyLogin_NewDay_CountsUpResetsFortuneAndSendsThreeEvents()
	{
		// Timestamp of yesterday with login count 3: the start must make it 4, clear the fortune
		// to -1, print three analytics lines and store today's timestamp.
		Saved("PlayerPrefsTimeStamp", DateTime.Today.AddDays(-1).ToString(), "PlayerPrefsLoginCount", 3, "PlayerPrefsTodayLuck", 2);
		Game();
		string run = output.ToString();
		Assert.Equal(4, gm.loginCount);
		Assert.Equal(-1, gm.todayLuck);
		Assert.Equal(3, Count(run, "[analytics]"));
		Assert.Contains("ログイン4日目ユーザー", run);
		Assert.Equal(Today, PlayerPrefs.GetString("PlayerPrefsTimeStamp"));
	}

	[Fact]
	public void FirstPick_LeadPartnerReselectStart_UnlocksBothFreeAndRuns()
	{
		Game();
		Do("click start");
		Assert.True(Active("SelectInitPanel"));
		// Lead 0, then partner 1, opens the confirmation; reselect and picks 2 then 3 end with
		// main 2 and sub 3. Both become unlocked without taking coins (still 0), and character 0
		// stays locked.
		Do("click 0", "click 1");
		Assert.True(Active("SelectInitPanel", "Confirm"));
		Do("click reselect", "click 2");
		Assert.Equal(200f, Obj("SelectInitPanel", "MainMark").transform.position.x);
		Do("click 3", "click ok");
		Assert.True(gm.anLockFlags[0].flags[2] && gm.anLockFlags[0].flags[3] && !gm.anLockFlags[0].flags[0]);
		Assert.Equal(0, gm.myCoin);
		Assert.True(Obj("luck").activeSelf);
		Assert.Equal(new[] { 2, 3 }, new[] { gm.cMain, gm.cSub });
		Assert.Equal("gamestart", SpriteOf("Label"));
		Assert.Contains("[BGM] play bgmGame", Do("wait 1.1"));
		Assert.True(play.controlFlag);
	}

	[Fact]
	public void Select_PagesModesAndSwap_StartsWithSavedPicks()
	{
		// Play count 1 sends start to the select panel, not the first-pick panel. The flag strings
		// give one character per slot, and the saved picks are main 0 and sub 1.
		Saved("PlayerPrefsPlayCount", 1, "PlayerPrefsAnLockFlagType0", "111000", "PlayerPrefsAnLockFlagType1", "110000", "SelectCharacterMain", 0, "SelectCharacterSub", 1);
		Game();
		Do("click start");
		Assert.True(Active("SelectPanel"));
		Assert.Equal("1/4", Text("SelectPanel", "Page"));
		Do("click right", "click sub", "click main");
		Assert.Contains(shell.Clickable(), b => b.name == "0");
		Assert.False(Active("SelectPanel", "MainMark") || Active("SelectPanel", "SubMark"));
		// From page 1/4, two more right clicks reach 4/4, the coming-soon page, which has no right
		// button.
		Do("click right", "click right");
		Assert.Equal("4/4", Text("SelectPanel", "Page"));
		Assert.True(Active("ComingSoon"));
		Assert.DoesNotContain(shell.Clickable(), b => b.name == "right");
		// Back on page 1, clicking 2 then 1 must leave main 1 and sub 2, with the main pick saved.
		Do("click left", "click left", "click left", "click 2", "click 1");
		Do("click play");
		Assert.Equal(new[] { 1, 2 }, new[] { gm.cMain, gm.cSub });
		Assert.Equal(1, PlayerPrefs.GetInt("SelectCharacterMain"));
		Assert.True(Active("Play"));
	}

	[Fact]
	public void Unlock_EnoughCoinsTakesThemTooFewShowsNotEnough()
	{
		// 150 coins and characters 0 and 1 unlocked; character 2 costs 100, so yes leaves 50.
		Saved("PlayerPrefsPlayCount", 1, "PlayerPrefsAnLockFlagType0", "110000", "PlayerPrefsMyCoin", 150);
		Game();
		Do("click start", "click 2");
		Assert.Equal("100", Text("SelectPanel", "Confirm", "Price"));
		Do("click yes");
		Assert.Equal(50, gm.myCoin);
		Assert.True(PlayerPrefsX.GetBoolArray("PlayerPrefsAnLockFlagType0", false, 6)[2]);
		Assert.Equal(Color.white, Obj("SelectPanel", "chara2").GetComponent<UISprite>().color);
		// Character 3 with only 50 coins shows the not-enough text and takes nothing; back
		// restores the choice view.
		Do("click 3", "click yes");
		Assert.Equal("エンが足りません！", Text("SelectPanel", "Confirm", "Text"));
		Assert.Equal("face2", SpriteOf("SelectPanel", "Face"));
		Assert.Equal(50, gm.myCoin);
		Do("click back");
		Assert.True(Active("SelectPanel", "Choice"));
		Assert.Equal("face1", SpriteOf("SelectPanel", "Face"));
		// A new start must still see character 2 unlocked and 50 coins, so the purchase was saved
		// without PlayerPrefs.Save here.
		Game();
		Assert.True(gm.anLockFlags[0].flags[2]);
		Assert.Equal(50, gm.myCoin);
	}

	[Fact]
	public void Run_LaysFloorsCoinsAndEnemiesAndReusesTheFloorAtTheEndLine()
	{
		Game();
		StartRun();
		var floors = Engine.Objects.Where(o => o.tag == "Floor" && o.activeInHierarchy).Select(o => o.GetComponent<FloorEdit>()).ToList();
		// Eight floors are laid. Sorted by x, each must start at or after the previous one's x
		// plus its sprite width, so no two floors overlap.
		Assert.Equal(8, floors.Count);
		var spans = floors.Select(f => (x: f.transform.localPosition.x, w: Get<UISprite>(f, "sprite").width)).OrderBy(s => s.x).ToList();
		for (int i = 1; i < spans.Count; i++) Assert.True(spans[i].x >= spans[i - 1].x + spans[i - 1].w);
		Assert.Contains(Engine.Objects, o => o.tag == "Item" && o.activeInHierarchy);
		Assert.Contains(Engine.Objects, o => o.tag == "Enemy" && o.activeInHierarchy);
		// Touching the end line moves Floor0 past the farthest floor, reusing it ahead.
		Do("hit EndLine Floor");
		Assert.True(Obj("Floor0").transform.localPosition.x > spans.Last().x);
	}

	[Fact]
	public void Jump_TwiceNotThrice_LandingRestores()
	{
		Game();
		StartRun();
		// Three jump clicks give only two jump sounds: the second jump is allowed, the third is
		// not.
		Assert.Equal(2, Count(Do("click jump", "click jump", "click jump"), "[SE] jump"));
		Assert.Equal(2, main.jumpCount);
		// Landing on a floor resets the jump count to 0, so jumping works again.
		Do("collide Main Floor");
		Assert.Equal(0, main.jumpCount);
		Assert.Contains("[SE] jump", Do("click jump"));
	}

	[Fact]
	public void Coins_OneAndFive_LabelSoundAndBackToPool()
	{
		Game();
		StartRun();
		int items = Engine.Objects.Count(o => o.tag == "Item" && o.activeInHierarchy);
		Assert.Contains("[SE] coin", Do("hit Main Item"));
		Assert.Equal("1", Text("HUD", "Coins"));
		Assert.Contains(Engine.Objects, o => o.activeInHierarchy && o.GetComponent<UISprite>()?.spriteName == "get");
		// After 0.3 s the collected coin is inactive, one fewer than the starting count.
		Do("wait 0.3");
		Assert.Equal(items - 1, Engine.Objects.Count(o => o.tag == "Item" && o.activeInHierarchy));
		Obj("Coin5").SetActive(true);
		// A five-coin piece on top of the first coin: 1 + 5 = 6.
		Do("hit Main Coin5");
		Assert.Equal("6", Text("HUD", "Coins"));
	}

	[Fact]
	public void Stomp_BouncesCountsAndEnemyFallsBackToPool()
	{
		Game();
		StartRun();
		// Starting heights of every enemy, to check below how far the stomped one falls.
		var heights = Engine.Objects.Where(o => o.tag == "Enemy").ToDictionary(o => o, o => o.transform.localPosition.y);
		string run = Do("hit Main Enemy");
		Assert.Contains("[SE] attack", run);
		Assert.Equal("1", Text("HUD", "Enemies"));
		// The stomp bounces the character, leaving one jump used.
		Assert.Equal(1, main.jumpCount);
		Assert.True(Active("DamageEffect"));
		GameObject enemy = Engine.Objects.Single(o => o.tag == "Enemy" && o.GetComponent<UISprite>().spriteName.EndsWith("_d"));
		Do("wait 0.3");
		// 0.3 s after the stomp the dead enemy (sprite name ending in _d) has tipped past -50
		// degrees.
		Assert.True(enemy.transform.localRotation.eulerAngles.z < -50);
		Do("wait 0.6");
		Assert.False(enemy.activeSelf);
		// At 0.9 s it is inactive, 190 below where it started (checked to one decimal), its
		// collider is on again for reuse, and another enemy is out.
		Assert.Equal(heights[enemy] - 190, enemy.transform.localPosition.y, 1);
		Assert.True(enemy.GetComponent<BoxCollider2D>().enabled);
		Assert.Contains(Engine.Objects, o => o.tag == "Enemy" && o != enemy && o.activeSelf);
	}

	[Fact]
	public void Damage_FirstHitTradesPlacesSecondEndsRun()
	{
		Game();
		StartRun();
		// The first hit stops control for about 1.6 s and swaps the pair. Sub character 1 becomes
		// the main icon, the old main shows damaged as icon0d, and the main atlas changes to
		// chara0_1.
		Do("hit Main Damage");
		Assert.False(play.controlFlag);
		Do("wait 1.6");
		Assert.True(play.controlFlag);
		Assert.Equal("icon1", SpriteOf("MainIcon"));
		Assert.Equal("icon0d", SpriteOf("SubIcon"));
		Assert.Equal("chara0_1", play.mainAtlas.replacement.name);
		// After 5 s, a second hit ends the run, with the result panel up by 2.2 s.
		Do("wait 5", "hit Main Damage", "wait 2.2");
		Assert.True(Active("ResultPanel"));
	}

	[Fact]
	public void Falling_IntoAHoleEndsTheRunAtOnce()
	{
		Game();
		StartRun();
		// A hole ends the run at once with the game-over label; the result panel follows within
		// 1.1 s.
		Do("hit Main GameOver");
		Assert.Equal("gameover", SpriteOf("Label"));
		Do("wait 1.1");
		Assert.True(Active("ResultPanel"));
	}

	[Fact]
	public void Fever_SpeedsUpThrowsFiveCoinsAndEndsAtTheEndLine()
	{
		Game();
		StartRun();
		// Up to 400 end-line passes, stopping as soon as the fever item appears.
		for (int i = 0; i < 400 && !Obj("FeverItem").activeSelf; i++) Do("hit EndLine Floor");
		string run = Do("hit Main FeverItem", "wait 0.1");
		// Fever runs at time scale 1.5, with its own music and backdrop.
		Assert.Equal(1.5f, Time.timeScale);
		Assert.True(Active("BlackBack") && Active("FeverChara"));
		Assert.Contains("[BGM] play bgmFever", run);
		// Pause is ignored during fever, and thrown five-coin clones are out.
		Do("wait 3", "click pause");
		Assert.False(Active("PausePanel"));
		Assert.Contains(Engine.Objects, o => o.name == "Coin5(Clone)" && o.activeSelf);
		// The fever end line restores time scale 1 and game music. Within 2 s the fever character
		// and all coin clones are gone.
		Assert.Contains("[BGM] play bgmGame", Do("hit EndLine FeverEnd"));
		Assert.Equal(1f, Time.timeScale);
		Do("wait 2");
		Assert.False(Active("FeverChara"));
		Assert.DoesNotContain(Engine.Objects, o => o.name == "Coin5(Clone)" && o.activeSelf);
	}

	[Fact]
	public void Pause_StopsTimeResumesAndGoesHome()
	{
		Game();
		StartRun();
		Do("click pause");
		Assert.True(Active("PausePanel"));
		// Time scale 0 must freeze the moving layer: its x is unchanged after a one-second wait.
		Assert.Equal(0f, Time.timeScale);
		float x = play.movesTransform.position.x;
		Do("wait 1");
		Assert.Equal(x, play.movesTransform.position.x);
		Do("click resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(play.controlFlag);
		Assert.Contains("[BGM] play bgmTop", Do("click pause", "click home"));
		Assert.True(Active("Title"));
		Assert.False(Active("Play"));
	}

	[Fact]
	public void Result_ScoreWithLuckBonusBestSavedRankingSentRetryCreditsCoins()
	{
		// Luck 3, same day, 10 coins saved.
		Saved("PlayerPrefsTodayLuck", 3, "PlayerPrefsTimeStamp", Today, "PlayerPrefsMyCoin", 10);
		Game();
		StartRun();
		Do("hit Main Item", "wait 0.3", "hit Main Item", "wait 0.3", "hit Main Item", "wait 0.3", "hit Main Enemy", "hit Main GameOver");
		string run = Do("wait 1.1");
		// Three coins and one enemy with a 10% luck bonus must give score 9, and the best shown
		// stays 0.
		Assert.Equal(new[] { "3", "1", "9", "0", "10%" }, new[] { Text("ResultPanel", "Coins"), Text("ResultPanel", "Enemies"),
			Text("ResultPanel", "Score"), Text("ResultPanel", "Best"), Text("ResultPanel", "Bonus") });
		Assert.Equal(9, PlayerPrefs.GetInt("PlayerPrefsBestScore"));
		Assert.Contains("[Lobi] score 9 sent", run);
		Do("click retry");
		// Retry credits the score to the wallet: 10 saved + 9 = 19.
		Assert.Equal(19, gm.myCoin);
		Assert.Equal("gamestart", SpriteOf("Label"));
		Assert.False(Active("ResultPanel"));
	}

	[Fact]
	public void Fortune_FreeDrawThenPaidThenNotEnough()
	{
		// 1500 coins and today's timestamp, so the day's first draw is still free.
		Saved("PlayerPrefsMyCoin", 1500, "PlayerPrefsTimeStamp", Today);
		Game();
		Assert.Contains("[BGM] play bgmLuck", Do("click luck"));
		Assert.Equal("1日毎に初回は無料!", Text("Divine", "Price"));
		string draw = Do("click divine", "wait 2");
		Assert.Contains("[SE] omikuji", draw);
		int luck = gm.todayLuck;
		Assert.Equal(GameScene.Lucks[luck], Text("Paper", "Fortune"));
		// Luck value n shows 5 - n active stars and the matching fortune text, which is stored as
		// PlayerPrefsTodayLuck.
		Assert.Equal(5 - luck, Obj("Stars").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
		Assert.StartsWith("Luckt", SpriteOf("FortuneSprite"));
		Assert.Equal(GameScene.Lucks[luck], Text("LuckFrame", "Luck"));
		Assert.Equal(luck, PlayerPrefs.GetInt("PlayerPrefsTodayLuck"));
		Assert.Equal(1500, gm.myCoin);
		Assert.Contains("[BGM] play bgmTop", Do("click close"));
		Do("click luck");
		Assert.Equal("1回1000エン!", Text("Divine", "Price"));
		// The second draw costs 1000 (1500 → 500). The third, with only 500, opens the not-enough
		// panel, and ok returns to the draw.
		Do("click divine", "wait 2", "click close", "click luck", "click divine");
		Assert.Equal(500, gm.myCoin);
		Assert.True(Active("NotEnough"));
		Do("click ok");
		Assert.True(Active("Divine"));
	}

	[Fact]
	public void Settings_TogglesLabelsMutesAndIsKept()
	{
		Game();
		Do("click setting");
		Assert.Equal("on", Text("SettingPanel", "BGM"));
		Do("click bgm", "click se");
		Assert.Equal(new[] { "off", "off" }, new[] { Text("SettingPanel", "BGM"), Text("SettingPanel", "SE") });
		Assert.True(Obj("BGM").GetComponent<AudioSource>().mute);
		Assert.Equal(0f, NGUITools.soundVolume);
		// Saved explicitly so the next Game() reads both sound flags as off.
		PlayerPrefs.Save();
		Game();
		Assert.False(gm.bgmFlag || gm.seFlag);
		// Output after the last "click se" covers the second start, and no background music may
		// start there.
		Assert.DoesNotContain("[BGM] play", output.ToString().Split("click se")[1]);
	}

	[Fact]
	public void Ranking_BeatenBestPutsRankOnTitleAndBoardIsShown()
	{
		Game();
		LobiBoard board = LobiBoard.Load();
		// 1500 rival scores from 1000 to 2499; the run scores 1, so it ranks 1501, shown with a
		// group separator as 1,501.
		for (int i = 0; i < 1500; i++) board.Ranking("highscore")["player" + i] = 1000 + i;
		board.Save();
		StartRun();
		Do("hit Main Item", "hit Main GameOver", "wait 1.3");
		Assert.Equal("1,501", Text("Title", "Rank"));
		Assert.Contains("#1501 ねこ松さん 1", Do("click home", "click ranking"));
	}

	[Fact]
	public void Ranking_OfflineShowsInfinity()
	{
		// Offline: the rank shows ∞ and nothing is sent to the ranking service.
		Application.internetReachability = NetworkReachability.NotReachable;
		Game();
		Assert.Equal("∞", Text("Title", "Rank"));
		Assert.DoesNotContain("[Lobi]", output.ToString());
	}

	[Fact]
	public void Sharing_TitlePauseAndFortunePosts()
	{
		Saved("PlayerPrefsTimeStamp", Today);
		Game();
		string title = Do("click line", "click twitter", "wait 0.1");
		Assert.Contains("[OpenURL] http://line.naver.jp/R/msg/text/?" + Uri.EscapeDataString("ねこ松さん").ToLower(), title);
		// The Twitter post line holds fields split by " | "; the third is the image path, which
		// must exist under the save folder.
		string image = title.Split("[post Twitter] ")[1].Split('\n')[0].Split(" | ")[2];
		Assert.True(File.Exists(image) && image.StartsWith(save));
		Do("click luck", "click divine", "wait 2");
		string fortune = Do("click line", "wait 0.1");
		Assert.Contains("[post Line]", fortune);
		// Sharing a fortune posts to Line with screenshot.jpg from the save folder.
		Assert.True(File.Exists(Path.Combine(save, "screenshot.jpg")));
		Do("click close");
		StartRun();
		Assert.Contains("[OpenURL]", Do("click pause", "click line", "wait 0.1"));
	}

	[Fact]
	public void Ads_BannerHiddenOnSelectShownInRun_AdMobInterstitialAQuarterOfTheTime()
	{
		Game();
		AdMobBanner banner = Obj("AdMob").GetComponent<AdMobBanner>();
		Do("click start");
		Assert.False(banner.shown);
		Do("click 0", "click 1", "click ok");
		Assert.True(banner.shown);
		// 400 calls at an expected one in four give about 100 interstitials; 70 to 130 leaves room
		// for random spread.
		for (int i = 0; i < 400; i++) gm.ShowInter();
		Assert.InRange(Count(output.ToString(), "[AdMob] interstitial shown"), 70, 130);
	}

	[Fact]
	public void Ads_NendInterstitialAfterADelayOnFortuneClose()
	{
		Application.systemLanguage = SystemLanguage.Japanese;
		Saved("PlayerPrefsTimeStamp", Today);
		Game();
		// In Japanese, closing the fortune shows no interstitial at once; the nend one appears
		// within 0.8 s.
		Assert.DoesNotContain("interstitial shown", Do("click luck", "click close"));
		Assert.Contains("[nend] interstitial shown", Do("wait 0.8"));
	}
}
