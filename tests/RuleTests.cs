/*
 * Checks the rules that play depends on, each test grouping related cases: pattern chaining, the
 * weighted road-data bag, lives and fuel cells, battery colour, speed, pools, panel changes, the
 * game-over title, leaderboard failures and obstacle placement. Some tests run against a full
 * Session started with Play and change fields of the player, motor or HUD directly before reading
 * the result. The pool test builds its own objects after Engine.Reset, without a Session. Expected
 * values come from worked inputs, such as 119 cells giving a battery of 0.95 or a position past
 * 20000 lifting the speed slowdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that play rests on, related cases grouped.</summary>
public class RuleTests
{
	[Fact]
	public void ChainFollowsOnlyTransitionsOfTheSampleAndDrawsEachOncePerPass()
	{
		int[] sample = { 1, 2, 1, 3, 1 };
		// The sample's transitions are 1→2, 2→1, 1→3 and 3→1, so every second value of the pattern
		// must be 1.
		var pattern = new ChainedSequenceExtractor().CreatePattern(sample, 41);
		Assert.Equal(41, pattern.Count);
		Assert.Equal(1, pattern[0]);
		// Each pair is encoded as a*10+b, which keeps pairs distinct here because every value is a
		// single digit; 1→3 becomes 13.
		var seen = new HashSet<int>(sample.Zip(sample.Skip(1), (a, b) => a * 10 + b));
		Assert.All(pattern.Zip(pattern.Skip(1), (a, b) => a * 10 + b), pair => Assert.Contains(pair, seen));
		// Forty-one values starting with 1 hold 21 ones and 20 others, and drawing 2 and 3 each
		// once per pass splits those 20 into 10 and 10.
		Assert.Equal(10, pattern.Count(v => v == 2));
		Assert.Equal(10, pattern.Count(v => v == 3));
		// 2 has no successor in the sample { 1, 2 }, yet the expected pattern continues with 1,
		// the first value.
		Assert.Equal(new[] { 1, 2, 1 }, new ChainedSequenceExtractor().CreatePattern(new[] { 1, 2 }, 3));
	}

	[Fact]
	public void RoadDataBagHandsOutEachEntryItsWeightPerCycleFirstInOrder()
	{
		var a = new RoadSectionData { name = "a" };
		var b = new RoadSectionData { name = "b" };
		// a weighs 2 and b keeps its default probability; the expectations count b once in every
		// cycle of three draws.
		a.probabilities = new[] { new RoadSectionProbability { roadData = a, probability = 2 }, new RoadSectionProbability { roadData = b } };
		Engine.LoadAsset(a);
		// The first cycle hands out the entries in list order: a twice for its weight of 2, then
		// b.
		Assert.Equal(new[] { a, a, b }, new[] { a.GetNextRoadData(), a.GetNextRoadData(), a.GetNextRoadData() });
		var next = Enumerable.Range(0, 30).Select(i => a.GetNextRoadData()).ToList();
		for (int cycle = 0; cycle < 10; cycle++)
			Assert.Equal(1, next.Skip(cycle * 3).Take(3).Count(d => d == b));
	}

	[Fact]
	public void LivesClampTheGameEndsOnceAndLivesComeEveryTwentyCellsUpToThree()
	{
		using (var s = new Session())
		{
			s.Play();
			var player = s.Player;
			int ended = 0, acquired = 0;
			NotificationCenter.AddListener(note => ended++, NotificationType.GameEnded);
			NotificationCenter.AddListener(note => acquired++, NotificationType.AcquiredLife);
			player.FuelCellCounter = 119;
			// The next life comes at 120 and lives come every 20 cells, so 119 cells stands 19 of
			// 20 into the step: 19 / 20 = 0.95.
			Assert.Equal(0.95f, GameScreen.instance.battery.Percentage, 3);
			player.FuelCellCounter = 120;
			Assert.Equal(2, player.Lives);
			// Reaching 120 grants a life and moves the next award 20 further, to 140.
			Assert.Equal(140, player.nextLifeAward);
			player.Lives = 5;
			// Lives are clamped to a maximum of 3.
			Assert.Equal(3, player.Lives);
			player.FuelCellCounter = 140;
			// At full lives, reaching 140 gives no life, yet the next award still moves on to 160,
			// and the listener has heard only one AcquiredLife.
			Assert.Equal(3, player.Lives);
			Assert.Equal(160, player.nextLifeAward);
			Assert.Equal(1, acquired);
			player.Lives = 0;
			// Setting 0 and then -1 must clamp to 0 and end the game once, not twice.
			player.Lives = -1;
			float speed = player.pathMotor.cSpeed;
			// Damage after the game has ended must change nothing: the speed stays, no hit sound
			// plays and lives stay at 0.
			player.ApplyPlayerDamage();
			Assert.Equal(0, player.Lives);
			Assert.Equal(1, ended);
			Assert.Equal(speed, player.pathMotor.cSpeed);
			Assert.Equal(0, player.playerHitSFX.timesPlayed);
			// Once the game has ended, steering is ignored and the motor coasts to a stop within
			// three seconds.
			s.Run("hold left", "wait 3");
			Assert.Equal(0, player.pathMotor.cSpeed);
			Assert.Equal(0, player.vehicleOuterPivot.localRotation.eulerAngles.z);
		}
	}

	[Fact]
	public void BatteryTakesTheColourOfTheHighestThresholdReachedAndClamps()
	{
		using (var s = new Session())
		{
			var battery = GameScreen.instance.battery;
			battery.Percentage = 0.5f;
			// 0.5 and 0.3 both give yellow, so yellow's threshold is at or below 0.3 and green's
			// lies above 0.5.
			Assert.Equal(new Color(1, 1, 0), battery.batteryFill.color);
			battery.Percentage = 0.3f;
			Assert.Equal(new Color(1, 1, 0), battery.batteryFill.color);
			// A value above 1 gives green and clamps the fill width to 1; a value below 0 gives
			// red and a width of 0.
			battery.Percentage = 2;
			Assert.Equal(new Color(0, 1, 0), battery.batteryFill.color);
			Assert.Equal(1, battery.batteryFill.transform.localScale.x);
			battery.Percentage = -1;
			Assert.Equal(new Color(1, 0, 0), battery.batteryFill.color);
			Assert.Equal(0, battery.batteryFill.transform.localScale.x);
		}
	}

	[Fact]
	public void SpeedGrowsSlowerAboveMaxUntil20000IsCappedHalvedByHitsAndCoastsToZero()
	{
		using (var s = new Session())
		{
			s.Play();
			var motor = s.Player.pathMotor;
			// step is the speed one normal update adds; the cases below scale it.
			float step = motor.acceleration * Time.deltaTime;
			motor.cSpeed = 100;
			motor.m_position = 1000;
			motor.UpdateAcceleratedMovement();
			Assert.Equal(100 + step, motor.cSpeed, 3);
			motor.cSpeed = 400;
			motor.UpdateAcceleratedMovement();
			// Above the maximum speed, with the position still below 20000, growth slows to a
			// fifteenth: 400 becomes 400 + step / 15.
			Assert.Equal(400 + step / 15, motor.cSpeed, 3);
			motor.m_position = 25000;
			motor.UpdateAcceleratedMovement();
			// Past position 20000 the slowdown no longer applies, so even above the maximum the
			// full step is added.
			Assert.Equal(400 + step / 15 + step, motor.cSpeed, 3);
			motor.cSpeed = 3000;
			motor.UpdateAcceleratedMovement();
			// A speed of 3000 is first capped to 1500 and then grows by one step.
			Assert.Equal(1500 + step, motor.cSpeed, 3);
			motor.Decelerate();
			Assert.Equal((1500 + step) / 2, motor.cSpeed, 3);
			motor.cSpeed = 1;
			float position = motor.m_position;
			// At a speed of 1, one coasting update must reach 0 without moving the position.
			motor.DecelerateUpdate();
			Assert.Equal(0, motor.cSpeed);
			Assert.Equal(position, motor.m_position);
		}
	}

	[Fact]
	public void PoolsHandOutFreeInstancesReuseDespawnedOnesAndRingsShowFewSegments()
	{
		// No Session runs here, so the engine is reset by hand before the pool is built.
		Engine.Reset();
		var pool = new GameObject("Pools").AddComponent<PoolManager>();
		var ring = new GameObject("Ring").AddComponent<ObstacleController>();
		ring.obstacles = Enumerable.Range(0, 10).Select(i => new GameObject("Segment" + i)).ToArray();
		foreach (var segment in ring.obstacles)
			segment.transform.parent = ring.transform;
		Engine.MakePrefab(ring.gameObject);
		pool.CreatePool(ring, 2);
		var first = pool.Spawn<ObstacleController>("Ring", new Vector3(0, 0, 50), Quaternion.identity);
		var second = pool.Spawn<ObstacleController>("Ring", Vector3.zero, Quaternion.identity);
		// The pool was made with two instances, so a third spawn returns null rather than creating
		// more.
		Assert.Null(pool.Spawn<ObstacleController>("Ring", Vector3.zero, Quaternion.identity));
		Assert.NotSame(first, second);
		Assert.All(first.obstacles, segment => Assert.Same(first.transform, segment.transform.parent));
		// Spawning hides deletionCount of the ten segments, from two to four of them, while all
		// stay parented to the ring.
		Assert.Equal(10 - first.deletionCount, first.obstacles.Count(o => !o.activeSelf));
		Assert.InRange(first.deletionCount, 2, 4);
		pool.Despawn(first);
		// Despawning shows every segment again, so the next spawn starts with a full ring.
		Assert.All(first.obstacles, segment => Assert.True(segment.activeSelf));
		// The freed instance is handed out again and moved to the new position.
		Assert.Same(first, pool.Spawn<ObstacleController>("Ring", new Vector3(0, 0, 90), Quaternion.identity));
		Assert.Equal(new Vector3(0, 0, 90), first.transform.position);
		pool.DespawnAll();
		Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);
		// A name with no pool throws KeyNotFoundException instead of returning null.
		Assert.Throws<KeyNotFoundException>(() => pool.Spawn<ObstacleController>("Block", Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void PanelChangesCallBackAfterOpeningAndCloseWhenTheAnimationEnds()
	{
		using (var s = new Session())
		{
			bool opened = false;
			var menu = UIController.Instance.panels.First(p => p.panelId == HTSequenceId.MainMenuScreen);
			UIController.Instance.ChangePanel(HTSequenceId.PremiumScreen, null, () => opened = true);
			s.Run("wait 0.1");
			// After 0.1 s the callback hasn't run and the menu is still active; by 0.5 s the new
			// panel is open and the menu hidden.
			Assert.False(opened);
			Assert.True(menu.gameObject.activeSelf);
			s.Run("wait 0.4");
			Assert.True(opened);
			Assert.False(menu.gameObject.activeSelf);
			UIController.Instance.CloseCurrentPanel();
			s.Run("wait 0.5");
			// The part of the screen dump before the gui list holds only the panel header, so
			// nothing of the closed panel is shown.
			Assert.Equal("[PremiumScreen]\n", s.Screen.Split("  gui")[0]);
			HTSequence.Instance.Remove(HTSequenceId.PremiumScreen);
			// Playing a sequence after removing it must log an error naming it.
			HTSequence.Instance.Play(HTSequenceId.PremiumScreen);
			Assert.Contains("ERROR: You are trying to play a sequence that does not exist : PremiumScreen", Engine.log);
		}
	}

	[Fact]
	public void GameOverTitleIsARecordOnlyAboveTheBestAndEveryThirdRetryShowsAnAd()
	{
		using (var s = new Session())
		{
			s.Play();
			// Positions 2009 and 2011 lie on either side of the best of 100; only the second run
			// may show the record title, and it must store 101 as the new best.
			s.Player.pathMotor.m_position = 2009;
			GameStatistics.Distance = 100;
			UIController.Instance.ChangePanel(HTSequenceId.GameOverScreen);
			Assert.Contains("text SystemFailure: SYSTEM FAILURE", s.Run("wait 0.5", "screen"));
			s.Run("click Back", "wait 1");
			s.Play();
			s.Player.pathMotor.m_position = 2011;
			UIController.Instance.ChangePanel(HTSequenceId.GameOverScreen);
			Assert.Contains("text Record: NEW RECORD!", s.Run("wait 0.5", "screen"));
			Assert.Equal(101, GameStatistics.Distance);
			for (int retry = 1; retry <= 3; retry++)
			{
				if (retry > 1)
					s.Die();
				s.Run("click Retry", "wait 1");
				// Only the third retry may show the video ad; the first two must not.
				Assert.Equal(retry == 3, Engine.log.Contains("Advertisement: video ad shown"));
				Assert.Equal(HTSequenceId.GamePlayScreen, s.Panel);
			}
		}
	}

	[Fact]
	public void LeaderboardCallbacksFailWhenTheServerAnswersAnErrorOrIsGone()
	{
		using (var s = new Session())
		{
			var answers = new List<string>();
			// "nobody" is expected to get an error answer from the server, so both callbacks
			// report failure.
			LeaderBoardManager.Instance.GetRank("nobody", (ok, rank) => answers.Add("rank " + ok));
			LeaderBoardManager.Instance.PostScore("nobody", 5, ok => answers.Add("post " + ok));
			// Port 1 on the local machine is meant to have no server, so the next two calls fail
			// to connect, and the score callback receives -1.
			LeaderBoardManager.Instance.serverUrl = "http://127.0.0.1:1";
			LeaderBoardManager.Instance.GetUserScore(GameSettings.DUI, (ok, score) => answers.Add("score " + ok + " " + score));
			LeaderBoardManager.Instance.GetLeaderboardScores(5, (ok, rows) => answers.Add("top " + ok));
			// A short wait lets every callback run before the answers are compared.
			s.Run("wait 0.1");
			Assert.Equal(new[] { "rank False", "post False", "score False -1", "top False" }, answers);
		}
	}

	[Fact]
	public void PlacementsRecordEachObstacleOnItsNodeAndReturnTheNextGap()
	{
		using (var s = new Session())
		{
			s.Play();
			var nodes = RoadBuilder.Instance.tubeNodeInfos;
			var triple = new MultiPlacement.Placement { spacing = 150, angles = new float[] { 0, 120, 240 } };
			// Three placements 150 apart start at 10010, so they land at 10010, 10160 and 10310,
			// on nodes 200, 203 and 206 (distance / 50, rounded down).
			float next = triple.SetPlacement(nodes, RoadBuilder.Instance.uniSplineComp.Spline, 10010, "Block");
			// The returned distance for the next placement must lie 400 to 700 beyond the last
			// one, at 10310.
			Assert.InRange(next, 10310 + 400, 10310 + 700);
			var placed = new[] { 200, 203, 206 }.Select(i => nodes[i].envSpawnInfo.objectCollection.Last()).ToArray();
			Assert.Equal(new float[] { 10010, 10160, 10310 }, placed.Select(p => p.distance));
			Assert.Equal(new float[] { 0, 120, 240 }, placed.Select(p => p.angle));
		}
	}
}
