/*
 * Checks the game's rules by building the game scene and driving it through the shell's typed
 * commands or direct GameManager calls. It then asserts on fields, sprites and the captured
 * console text. Several tests count a log marker before and after an action, so an equal count
 * shows the action logged nothing new. Prefs written with Saved before Game() act as an earlier
 * session's save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the game's features rest on.
public class RuleTests : SceneTest
{
	[Fact]
	public void Choose_PicksByWeight_SkipsZeroWeights_FallsBackToTheLastIndex()
	{
		Game();
		Fortune fortune = Obj("FortunePanel").GetComponent<Fortune>();
		Luck luck = new GameObject("Luck").AddComponent<Luck>();
		// Both the Fortune panel's Choose and Luck's Choose get the same checks, so both must
		// follow one rule.
		foreach (Func<float[], int> choose in new Func<float[], int>[] { fortune.Choose, luck.Choose })
		{
			// Zero weights are never picked, so with only the last weight positive, index 2 must
			// come back.
			Assert.Equal(2, choose(new[] { 0f, 0f, 5f }));
			// When every weight is zero, the last index is returned rather than -1.
			Assert.Equal(1, choose(new[] { 0f, 0f }));
			Assert.Equal(-1, choose(new float[0]));
			// Weights 1 and 3 give index 1 a 3/4 share, so 4000 draws should land near 3000; the
			// range 2800 to 3200 allows for sampling spread under the fixed seed.
			Assert.InRange(Enumerable.Range(0, 4000).Count(i => choose(new[] { 1f, 3f }) == 1), 2800, 3200);
		}
	}

	[Fact]
	public void Score_RoundsTheLuckBonusUp_BestOnlyOnAStrictImprovement()
	{
		// A same-day timestamp keeps the saved luck of 3 instead of treating this launch as a new
		// day.
		Saved("PlayerPrefsTodayLuck", 3, "PlayerPrefsTimeStamp", DateTime.Today.ToString());
		Game();
		gm.GameOver(7, 2);
		Assert.Equal(18, gm.tempScore);
		Assert.Equal(18, gm.bestScore);
		// Lets time pass so that output from the first game over is in the log before the baseline
		// count is taken.
		Do("wait 0.1");
		gm.cMain = 4;
		int sent = Count(output.ToString(), "[Lobi] score");
		// A lower result with another lead must leave tempScore and bestMain alone and send no new
		// score line, since only a strict improvement counts.
		gm.GameOver(16, 0);
		Assert.Equal(18, gm.tempScore);
		Assert.Equal(0, gm.bestMain);
		Assert.Equal(sent, Count(output.ToString(), "[Lobi] score"));
		// With the bonus set to -1, a result of 7 scores exactly 7.
		gm.SetLuckBonus(-1);
		gm.GameOver(7, 0);
		Assert.Equal(7, gm.tempScore);
	}

	[Fact]
	public void ConfirmLogin_FirstLaunchThenSameDayThenNewDay()
	{
		Game();
		// A fresh save is stamped with today's date, the luck object stays hidden and the new-user
		// message is logged.
		Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString("PlayerPrefsTimeStamp"));
		Assert.False(Obj("luck").activeSelf);
		Assert.Contains("新規ユーザー", output.ToString());
		int events = Count(output.ToString(), "[analytics]");
		// A second login on the same day raises loginCount but sends no analytics events.
		gm.ConfirmLogin();
		Assert.Equal(1, gm.loginCount);
		Assert.Equal(events, Count(output.ToString(), "[analytics]"));
		gm.SetLuckBonus(2);
		// Moving the stored date back a day makes the next login a new day, so the luck of 2 is
		// reset to -1 and three analytics lines follow.
		gm.tempDayTime = DateTime.Today.AddDays(-1);
		gm.ConfirmLogin();
		Assert.Equal(2, gm.loginCount);
		Assert.Equal(-1, gm.todayLuck);
		Assert.Equal(events + 3, Count(output.ToString(), "[analytics]"));
	}

	[Fact]
	public void Damage_NoJumpWhileHit_ImmuneUntilInvincibilityEnds()
	{
		Game();
		StartRun();
		// After a hit, jumping is blocked until 1.6 seconds pass; control returns before
		// invincibility ends, so a second hit makes no damage sound until 5 more seconds pass.
		Do("hit Main Damage");
		Assert.DoesNotContain("[SE] jump", Do("click jump"));
		Do("wait 1.6");
		Assert.Contains("[SE] jump", Do("click jump"));
		Assert.DoesNotContain("[SE] damage", Do("hit Main Damage"));
		Assert.True(gm.play.controlFlag);
		Do("wait 5");
		Assert.Contains("[SE] damage", Do("hit Main Damage"));
	}

	[Fact]
	public void Select_PickingTheLeadInPartnerModeSwaps()
	{
		// Lead 0 and partner 1 are saved, so choosing 0 as the partner must swap the pair, and the
		// lead's atlas follows.
		Saved("PlayerPrefsPlayCount", 1, "PlayerPrefsAnLockFlagType0", "111000", "SelectCharacterMain", 0, "SelectCharacterSub", 1);
		Game();
		Do("click start", "click sub", "click 0", "click play");
		Assert.Equal(new[] { 1, 0 }, new[] { gm.cMain, gm.cSub });
		Assert.Equal("chara0_1", gm.play.mainAtlas.replacement.name);
	}

	[Fact]
	public void Floors_DifficultyBandsHolesAndTheLongFloorRule()
	{
		Game();
		StartRun();
		PlayObjects objects = Obj("PlayObjects").GetComponent<PlayObjects>();
		FloorEdit[] floors = Get<FloorEdit[]>(objects, "fEdit");
		int easyHoles = 0, longFloors = 0;
		for (int i = 0; i < 200; i++)
		{
			int count = Get<int>(objects, "FloorCount");
			bool afterLong = Get<bool>(objects, "longFlag");
			var before = Engine.Objects.Where(o => o.tag == "Enemy" && o.activeSelf).ToList();
			objects.Respawn();
			// The floor just placed is the slot before FloorNumber, wrapping around the array.
			FloorEdit f = floors[(Get<int>(objects, "FloorNumber") + floors.Length - 1) % floors.Length];
			// X is in units of 100, so the gap is how far past FloorCount the floor landed; for
			// example, x 1200 with count 10 gives gap 2.
			int gap = (int)(f.transform.localPosition.x / 100) - count;
			float y = f.transform.localPosition.y;
			if (count < 300)
			{
				Assert.Equal(-250f, y);
				Assert.Contains(gap, new[] { 0, 2 });
				// Below 300, holes are capped at one per 50 floors counted.
				if (gap == 2) Assert.True(++easyHoles <= count / 50);
			}
			else if (count < 600)
			{
				Assert.Equal(2, gap);
				Assert.Contains(y, new[] { -250f, -150f });
			}
			else Assert.Contains(gap, afterLong ? new[] { 2 } : new[] { 2, 3 });
			// A long floor is checked only from 300 on; after a long floor, a gap of 3 is not
			// allowed.
			if (!Get<bool>(objects, "longFlag") || count < 300) continue;
			longFloors++;
			float centre = f.transform.localPosition.x + Get<UISprite>(f, "sprite").width / 2f;
			// New enemies are those active now but not before Respawn, and they must sit at ±80
			// and ±240 from the floor's centre.
			var placed = Engine.Objects.Where(o => o.tag == "Enemy" && o.activeSelf).Except(before).Select(o => o.transform.localPosition.x - centre);
			Assert.Equal(new[] { -240f, -80f, 80f, 240f }, placed.OrderBy(x => x));
		}
		// Proves that 200 respawns really reached both the hole branch and the long-floor branch.
		Assert.True(easyHoles > 0 && longFloors > 0);
	}

	[Fact]
	public void ChangeBGM_DoesNotRestartTheTrackAlreadySet()
	{
		Game();
		gm.ChangeBGM(GameManager.Audio.bgmTop);
		Assert.Equal(1, Count(output.ToString(), "play bgmTop"));
		gm.ChangeBGM(GameManager.Audio.stop);
		// After a stop, PlayBGM logs no new play; only a later change back to bgmTop does.
		gm.PlayBGM();
		Assert.Equal(1, Count(output.ToString(), "play bgmTop"));
		gm.ChangeBGM(GameManager.Audio.bgmTop);
		Assert.Equal(2, Count(output.ToString(), "play bgmTop"));
	}

	[Fact]
	public void GameOver_GreysBothIconsAtFullLifeOnlyTheLeadAfterAHit()
	{
		Game();
		StartRun();
		Do("hit Main GameOver");
		Assert.Equal(new[] { "icon0d", "icon1d" }, new[] { SpriteOf("MainIcon"), SpriteOf("SubIcon") });
		Assert.True(Active("MainIconPlaster") && Active("SubIconPlaster"));
		// After a retry and one hit, the greyed sprites are expected in the other slots.
		Do("wait 1.1", "click retry", "wait 1.1", "hit Main Damage", "wait 1.6", "hit Main GameOver");
		Assert.Equal(new[] { "icon1d", "icon0d" }, new[] { SpriteOf("MainIcon"), SpriteOf("SubIcon") });
	}

	[Fact]
	public void Pool_OnePoolPerTemplate_CopiesHaveTheirOwnPartsAndGrowWhenNoneIsFree()
	{
		Game();
		GameObject template = Obj("Enemys", "Enemy1");
		Transform parent = new GameObject("Parent").transform;
		Pool pool = Pool.GetObjectPool(template);
		Assert.Same(pool, Pool.GetObjectPool(template));
		pool.parent = parent;
		// Prepared copies go under the pool's parent and start inactive.
		pool.CreatePrepareCount(2);
		Assert.Equal(2, parent.childCount);
		Assert.All(parent.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
		// Three requests with only two prepared copies force one new copy.
		GameObject a = pool.setLPActive(10, 20), b = pool.setLPActive(new Vector3(30, 40)), c = pool.setLPActive(50, 60);
		Assert.Equal(3, new HashSet<GameObject> { a, b, c }.Count);
		Assert.Equal(3, parent.childCount);
		Assert.Equal(new Vector3(30, 40), b.transform.localPosition);
		Enemy e = b.GetComponent<Enemy>();
		// Each copy's Enemy must point at its own transform and its own first child's collider.
		Assert.Same(b.transform, Get<Transform>(e, "myTrans"));
		Assert.Same(b.transform.GetChild(0).GetComponent<BoxCollider2D>(), Get<BoxCollider2D>(e, "body"));
	}
}
