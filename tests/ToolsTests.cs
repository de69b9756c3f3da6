/*
 * Builds the tools scene and drives it through the shell to check the older player runner,
 * pickups, scrolling and moving decor, and the logging of Luck and Test.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The tools scene's parts: the older runner, the small pickups and decor, Luck and Test.
public class ToolsTests : SceneTest
{
	private Shell Tools() { return shell = ToolsScene.Build(); }

	[Fact]
	public void Player_JumpSpinLandTumbleResetAndClear()
	{
		Tools();
		Player player = Obj("Player").GetComponent<Player>();
		TweenRotation spin = Obj("Body").GetComponent<TweenRotation>();
		Do("click jump");
		Assert.False(spin.enabled);
		// Only the second jump starts the spin and its sprite, and landing stops it and shows
		// dust.
		Do("click jump");
		Assert.True(spin.enabled);
		Assert.Equal("twojump00", SpriteOf("Body"));
		Do("collide Player Ground");
		Assert.False(spin.enabled);
		Assert.True(Active("Dust"));

		// A spike hit makes the collider a trigger and frees rotation; after 0.3 seconds the
		// effect gives way to the plaster.
		Do("hit Player Spike");
		Assert.True(Active("DamageEffect"));
		Assert.True(player.GetComponent<Collider2D>().isTrigger);
		Assert.False(player.GetComponent<Rigidbody2D>().fixedAngle);
		Do("wait 0.3");
		Assert.False(Active("DamageEffect"));
		Assert.True(Active("Plaster"));

		// The kill zone undoes both and removes the plaster.
		Do("hit Player KillZone");
		Assert.False(player.GetComponent<Collider2D>().isTrigger);
		Assert.True(player.GetComponent<Rigidbody2D>().fixedAngle);
		Assert.False(Active("Plaster"));

		// Touching the goal alone plays nothing, and the animation line is printed only once the
		// player lands afterwards.
		Assert.DoesNotContain("animation plays", Do("hit Player Goal", "wait 0.1"));
		Assert.Contains("[Player] animation plays", Do("collide Player Ground", "wait 0.1"));
	}

	[Fact]
	public void PickupsAndDecor_ExpBackgroundSpritesSmokeEnemyOutAndKillZone()
	{
		Tools();
		// A picked-up EXP shows its get sprite, then after 0.3 seconds it hides and goes back to
		// exp.
		Do("hit Player EXP");
		Assert.Equal("get", SpriteOf("EXP"));
		Do("wait 0.3");
		Assert.False(Obj("EXP").activeSelf);
		Assert.Equal("exp", SpriteOf("EXP"));

		Transform bg = Obj("Background").transform;
		// The background moves only between start and stop, so a further second leaves its x
		// unchanged.
		Do("click bg_start", "wait 1", "click bg_stop");
		float x = bg.position.x;
		Assert.InRange(x, -675f, -660f);
		Do("wait 1");
		Assert.Equal(x, bg.position.x);

		// Forty samples over 4 seconds must catch MoveSprite both high and far below.
		var heights = Enumerable.Range(0, 40).Select(i => { Do("wait 0.1"); return Obj("MoveSprite").transform.localPosition.y; }).ToList();
		Assert.True(heights.Max() > -100 && heights.Min() < -1000);
		Transform smoke = Obj("Smoke").transform;
		Assert.True(smoke.localPosition.x < 0);
		Do("click smoke_pause");
		float smokeX = smoke.localPosition.x;
		Do("wait 0.5");
		Assert.Equal(smokeX, smoke.localPosition.x);
		Do("click smoke_resume", "wait 0.1");
		Assert.NotEqual(smokeX, smoke.localPosition.x);
		Assert.False(Obj("EnemyOut").activeSelf);
		Assert.Contains("name : Enemy", Do("collide KillZone Enemy"));
	}

	[Fact]
	public void LuckLogsEachShareOverItsDraws_TestLogsItsTime()
	{
		Tools();
		string log = output.ToString();
		// Luck logs five shares that sum to 100 percent, with the third near 30.
		var shares = Regex.Matches(log, @"出現確率 : ([\d.]+)%").Select(m => float.Parse(m.Groups[1].Value)).ToList();
		Assert.Equal(5, shares.Count);
		Assert.Equal(100f, shares.Sum(), 0);
		Assert.InRange(shares[2], 25f, 35f);
		Assert.Contains("TestLabel2", log);
		Assert.Equal("9", SpriteOf("TestSprite"));
	}
}
