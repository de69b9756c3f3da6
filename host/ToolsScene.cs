// The tools scene, built in code: the components the game scene never places, each with the
// values it reads, and one tagged object for each tag that Player reacts to.
using UnityEngine;

public static class ToolsScene
{
	public static Shell Build()
	{
		Shell s = new Shell();
		GameObject playerObj = s.Obj("Player", tag: "Main", y: -110);
		GameObject body = s.Obj("Body", playerObj);
		Player player = s.Add<Player>(playerObj, "character", s.Add<UISprite>(body, "spriteName", "run00_1"), "body", body.transform,
			"rigid2d", playerObj.AddComponent<Rigidbody2D>(), "spAnime", body.AddComponent<UISpriteAnimation>(),
			"rotateAnime", s.Add<TweenRotation>(body, "enabled", false), "jumpPower", new Vector2(0, 800),
			"dEffect", s.Sprite("DamageEffect", playerObj, "hit", false).gameObject,
			"plaster", s.Sprite("Plaster", playerObj, "plaster", false).gameObject, "dust", s.Sprite("Dust", playerObj, "dust").gameObject,
			"PlayerClear", s.Add<Animation>(playerObj, "length", 1f));
		s.Collider(playerObj, false);
		s.Button("jump", null, player.Jump);

		// One object for each tag Player reacts to; the EXP pickup is the Item.
		GameObject exp = s.Obj("EXP", tag: "Item", x: 300);
		s.Add<EXP>(exp, "mySprite", s.Add<UISprite>(exp, "spriteName", "exp"), "itemName", "exp", "effectName", "get", "point", 10);
		s.Collider(exp);
		foreach (string[] tagged in new[] { new[] { "Spike", "Damage" }, new[] { "Enemy", "Enemy" }, new[] { "Wall", "Ignore" },
			new[] { "KillZone", "GameOver" }, new[] { "FeverItem", "Fever" }, new[] { "Goal", "GameClear" }, new[] { "Ground", "Floor" } })
			s.Collider(s.Obj(tagged[0], tag: tagged[1], y: tagged[1] == "GameOver" ? -600 : 0), tagged[1] != "Floor");
		GameObject.Find("KillZone").AddComponent<GameOver>();

		GameObject bg = s.Obj("Background");
		BgMove bgMove = s.Add<BgMove>(bg, "moveSpeed", -100f, "myTransform", bg.transform);
		s.Add<UISprite>(bg, "spriteName", "bg");
		s.Button("bg_start", null, bgMove.MoveStart);
		s.Button("bg_stop", null, bgMove.MoveStop);

		GameObject cloud = s.Obj("MoveSprite", y: -500);
		s.Add<MoveSprite>(cloud, "moveSpeed", new Vector2(0, 100), "myTrans", cloud.transform);
		s.Add<UISprite>(cloud, "spriteName", "cloud");
		GameObject smoke = s.Sprite("Smoke", null, "smoke").gameObject;
		Smoke smokeScript = s.Add<Smoke>(smoke, "myTrans", smoke.transform);
		s.Button("smoke_pause", null, smokeScript.pauseSmoke);
		s.Button("smoke_resume", null, smokeScript.resumeSmoke);
		GameObject enemyOut = s.Sprite("EnemyOut", null, "enemy_out").gameObject;
		s.Add<EnemyOut>(enemyOut, "anime", s.Add<Animation>(enemyOut, "length", 1f, "playAutomatically", true));

		s.Add<Luck>(s.Obj("Luck"), "lucks", GameScene.Lucks, "percents", new[] { 10f, 20f, 30f, 25f, 15f },
			"totalCount", 1000, "countDatas", new int[5]);
		s.Add<Test>(s.Obj("Test"), "TestCount", 1000, "TestSP", s.Sprite("TestSprite", null, ""));
		return s.Load();
	}
}
