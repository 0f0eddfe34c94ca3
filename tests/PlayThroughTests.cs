/*
 * Plays the game from the first screens to game over through a Session, feeding it the host's text
 * commands (type, click, wait, hold, touch, release, key, gui, network off). After each step the
 * tests check the current panel, the screen dump, live game objects and the engine log. Each test
 * opens its own Session in a using block, so it is disposed before the next test. Panel changes
 * need a wait after the click before their result is checked. Tests that need a running game call
 * Play first, then read speeds, positions and counters from the player's objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing a player does, played through the host's commands.</summary>
public class PlayThroughTests
{
	[Fact]
	public void StartOpensNickScreenFirstThenMainMenu()
	{
		// A null nick starts with no saved nickname, and the first assertion expects this to open
		// the nick screen before the menu.
		using (var s = new Session(nick: null))
		{
			Assert.Equal(HTSequenceId.NickScreen, s.Panel);
			// The short wait after typing is needed because the Done button is missing until text
			// has been entered; the longer wait lets the panel change finish.
			s.Run("type ann", "wait 0.1", "click Done", "wait 1");
			s.Start();
			Assert.Equal(HTSequenceId.MainMenuScreen, s.Panel);
			// After Start the main menu is expected rather than the nick screen, with a greeting
			// built from the name typed above.
			Assert.Contains("text UserName: Hi, ann", s.Screen);
		}
	}

	[Fact]
	public void NicknameIsCutToTenCharactersSavedAndRegistered()
	{
		using (var s = new Session(nick: null))
		{
			Assert.DoesNotContain("button Done", s.Screen);
			s.Run("type abcdefghijkl", "wait 0.1");
			// Twelve letters are typed, and only the first ten should appear; the trailing newline
			// makes the check fail if anything follows "abcdefghij" on that screen line.
			Assert.Contains("text NickInput: abcdefghij\n", s.Screen);
			s.Run("click Done", "wait 1");
			Assert.Equal("abcdefghij", PlayerPrefs.GetString(GameSettings.PP_NICK_KEY, ""));
			Assert.Contains("text UserName: Hi, abcdefghij", s.Screen);
			// The unregistered-user key must be absent once Done has been pressed, which this test
			// reads as the registration having gone through.
			Assert.False(PlayerPrefs.HasKey(GameSettings.PP_UnregisteredUser));
			// Posting a score under the device id and then reading the top entry checks that the
			// server lists that id under the ten-letter name.
			s.Http("/score", "dui", GameSettings.DUI, "score", "5");
			Assert.Contains("\"username\":\"abcdefghij\"", s.Http("/top?count=1"));
		}
	}

	[Fact]
	public void PlayLoadsATrackWithObstaclesBehindTheLoadingPanelThenTheHud()
	{
		using (var s = new Session())
		{
			s.Run("click Play");
			// The loading panel may take a few frames to appear, so it is polled rather than
			// asserted right after the click.
			Assert.True(s.WaitFor(() => s.Panel == HTSequenceId.LoadingScreen, 1));
			Assert.Contains("text Title: Loading...", s.Screen);
			s.Run("wait 0.5");
			Assert.Equal(HTSequenceId.GamePlayScreen, s.Panel);
			var nodes = RoadBuilder.Instance.tubeNodeInfos;
			Assert.True(nodes.Count > 1000);
			// At least eleven "Block" obstacles must have been placed across all nodes before the
			// HUD shows.
			Assert.True(nodes.Sum(n => n.envSpawnInfo.objectCollection.Count(o => o.name == "Block")) > 10);
			Assert.Contains("button Pause", s.Screen);
			Assert.Contains("sprite Life1", s.Screen);
		}
	}

	[Fact]
	public void FirstPlayTutorialFreezesTimeOnceAndCloseResumes()
	{
		using (var s = new Session(tutorialSeen: false))
		{
			s.Run("click Play", "wait 1");
			Assert.Equal(HTSequenceId.TutorialScreen, s.Panel);
			// The position is read while the tutorial is up; an unchanged value after two more
			// seconds, with timeScale at 0, shows that time is frozen.
			float distance = s.Player.pathMotor.m_position;
			s.Run("wait 2");
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(distance, s.Player.pathMotor.m_position);
			s.Run("click Close", "wait 1");
			Assert.Equal(HTSequenceId.GamePlayScreen, s.Panel);
			Assert.Equal(1, Time.timeScale);
			// Quitting and playing again must leave timeScale at 1, so the tutorial does not
			// freeze time a second time.
			s.Run("click Pause", "wait 0.5", "click Quit", "wait 1");
			s.Play();
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void DrivingSpeedsUpSteersByKeysAndScreenHalvesAndSpaceJumps()
	{
		using (var s = new Session())
		{
			s.Play();
			var motor = s.Player.pathMotor;
			float speed = motor.cSpeed, position = motor.m_position;
			s.Run("wait 2");
			Assert.True(motor.cSpeed > speed && motor.m_position > position);
			// The HUD distance counter should show the motor's distance in metres, rounded.
			Assert.Equal(Mathf.Round(motor.DistanceInMetres).ToString(), GameScreen.instance.distanceCounter.text);
			var pivot = s.Player.vehicleOuterPivot;
			// Releasing and then waiting a second lets the tilt settle before it is read; holding
			// left must leave it above 10 degrees.
			s.Run("hold left", "wait 0.5", "hold none", "wait 1");
			float left = pivot.localRotation.eulerAngles.z;
			s.Run("hold right", "wait 0.5", "hold none", "wait 1");
			Assert.True(left > 10 && pivot.localRotation.eulerAngles.z < 5);
			// x = 100 lies in the left half of the 960-pixel-wide screen, and the tilt should end
			// where holding left put it.
			s.Run("touch 100 300", "wait 0.5", "release", "wait 1");
			Assert.Equal(left, pivot.localRotation.eulerAngles.z, 0);
			// This touch, at x = 900 and y = 600 of 640, must leave the tilt from the previous
			// touch unchanged.
			s.Run("touch 900 600", "wait 0.5", "release", "wait 1");
			Assert.Equal(left, pivot.localRotation.eulerAngles.z, 0);
			// The first jump moves the inner pivot onto the jump pivot's position; the second one
			// puts it back at (0, -85, 0).
			s.Run("key space", "wait 1");
			Assert.Equal(s.Player.jumpPivot.localPosition, s.Player.vehicleInnerPivot.localPosition);
			s.Run("key space", "wait 1");
			Assert.Equal(new Vector3(0, -85, 0), s.Player.vehicleInnerPivot.localPosition);
		}
	}

	[Fact]
	public void TunnelPiecesComeFromPoolsAheadAndGoBackBehind()
	{
		using (var s = new Session())
		{
			s.Play();
			var nodes = RoadBuilder.Instance.tubeNodeInfos;
			var first = nodes[0].envSpawnInfo.instance;
			Assert.True(first.gameObject.activeInHierarchy);
			s.Run("wait 40");
			// Nodes are taken as 50 units apart, so a position of 12000 gives node 240.
			int playerNode = (int)(s.Player.pathMotor.m_position / 50);
			// Every node more than four behind the player must have given back its section and
			// every obstacle instance.
			Assert.True(nodes.Take(playerNode - 4).All(n => n.envSpawnInfo.instance == null && n.envSpawnInfo.objectCollection.All(o => o.instance == null)));
			Assert.True(nodes.Skip(playerNode).Take(30).All(n => n.envSpawnInfo.instance.gameObject.activeInHierarchy));
			var sections = Object.FindObjectsOfType(typeof(RoadSection));
			// Fewer than 25 road sections exist after 40 seconds, and the first one is still among
			// them, so sections are reused rather than destroyed and created anew.
			Assert.True(sections.Length < 25);
			Assert.Contains(first, sections);
		}
	}

	[Fact]
	public void FuelCellsCountUpFillTheBatteryAndGiveALifeEveryTwenty()
	{
		using (var s = new Session())
		{
			s.Play();
			Assert.True(s.WaitFor(() => s.Player.FuelCellCounter > 100));
			Assert.True(GameScreen.instance.battery.batteryFill.transform.localScale.x > 0);
			// Setting the counter to 119 means the next collected cell reaches 120, the point
			// where an extra life is expected.
			s.Player.FuelCellCounter = 119;
			Assert.True(s.WaitFor(() => s.Player.FuelCellCounter >= 120));
			Assert.Equal(2, s.Player.Lives);
			// timesPlayed counts calls to AudioSource.Play, so exactly one extra-life sound must
			// have played.
			Assert.Equal(1, s.Player.playerExtraLifeReward.timesPlayed);
			// The short wait gives the HUD a frame to show the second life and its flash.
			s.Run("wait 0.2");
			Assert.Contains("sprite Life2", s.Screen);
			Assert.Contains("sprite LifeFlash", s.Screen);
		}
	}

	[Fact]
	public void HitsCostALifeHalveSpeedFlashAndTheLastEndsTheGame()
	{
		using (var s = new Session())
		{
			s.Play();
			// The life threshold is pushed out of reach so that collected cells can't add lives
			// while the hits are counted.
			s.Player.fuelCellLiveThreshold = 100000;
			s.Player.Lives = 2;
			Assert.True(s.HitNextObstacle());
			Assert.Equal(1, s.Player.Lives);
			// The speed after a hit is expected between 450 and 550, in line with the halving that
			// Decelerate does in the rule tests.
			Assert.InRange(s.Player.pathMotor.cSpeed, 450, 550);
			Assert.Equal(1, s.Player.playerHitSFX.timesPlayed);
			s.Run("wait 0.1");
			Assert.Contains("sprite WhiteFlash", s.Screen);
			Assert.True(s.HitNextObstacle());
			Assert.Equal(0, s.Player.Lives);
			// At 0.8 s after the last hit the game panel is still up with the player camera off;
			// the game over panel is only expected by about 1.1 s.
			s.Run("wait 0.8");
			Assert.Equal(HTSequenceId.GamePlayScreen, s.Panel);
			Assert.False(s.Player.playerCamera.enabled);
			s.Run("wait 0.3");
			Assert.Equal(HTSequenceId.GameOverScreen, s.Panel);
		}
	}

	[Fact]
	public void PauseStopsTimeResumeRestartsItAfterTheHudOpensQuitGoesToMenu()
	{
		using (var s = new Session())
		{
			s.Play();
			s.Run("click Pause", "wait 1");
			Assert.Equal(HTSequenceId.PauseScreen, s.Panel);
			float position = s.Player.pathMotor.m_position;
			s.Run("wait 1");
			Assert.Equal(position, s.Player.pathMotor.m_position);
			s.Run("click Resume", "wait 0.1");
			// Right after Resume time is still stopped; it must be running again half a second
			// later, once the HUD has opened.
			Assert.Equal(0, Time.timeScale);
			s.Run("wait 0.5");
			Assert.Equal(1, Time.timeScale);
			Assert.True(s.Player.pathMotor.m_position > position);
			var section = RoadBuilder.Instance.tubeNodeInfos[0].envSpawnInfo.instance;
			s.Run("click Pause", "wait 0.5", "click Quit", "wait 1");
			Assert.Equal(HTSequenceId.MainMenuScreen, s.Panel);
			// The section is compared with == rather than Assert.Null, because in Unity a
			// destroyed object equals null only through its overloaded operator.
			Assert.True(section == null);
			Assert.Null(GameManager.Instance);
			Assert.Null(PlayerController.Instance);
			Assert.Empty(Object.FindObjectsOfType(typeof(TunnelObject)));
			// Playing again after a quit must work, with no leftovers from the torn-down game in
			// the way.
			s.Play();
		}
	}

	[Fact]
	public void GameOverShowsDistanceKeepsTheBestPostsItAndOffersRetryBackAndReplay()
	{
		using (var s = new Session())
		{
			s.Play();
			s.Die();
			int distance = (int)GameStatistics.Distance;
			Assert.True(distance > 100);
			// A first game always beats the empty best, so the record title is expected along with
			// the distance just driven.
			Assert.Contains("text Record: NEW RECORD!", s.Screen);
			Assert.Contains("text Distance: " + distance, s.Screen);
			Assert.Equal(distance, GameStatistics.Distance);
			// The server must now hold the same distance as the local best for this device id.
			Assert.Equal("{\"score\":" + distance + "}", s.Http("/score?dui=" + GameSettings.DUI));
			Assert.Contains("Everyplay: metadata distance = " + distance, Engine.log);
			Assert.Contains("iAd banner shown", Engine.log);
			s.Run("click WatchReplay", "click Back", "wait 1");
			Assert.Contains("Everyplay: sharing modal shown", Engine.log);
			Assert.Contains("iAd banner hidden", Engine.log);
			Assert.Equal(HTSequenceId.MainMenuScreen, s.Panel);
			Assert.Null(GameManager.Instance);
			s.Play();
			s.Die();
			var player = s.Player;
			// Retry must build a new player with one life, instead of reusing the one that just
			// died.
			s.Run("click Retry", "wait 1");
			Assert.Equal(HTSequenceId.GamePlayScreen, s.Panel);
			Assert.NotEqual(player, s.Player);
			Assert.Equal(1, s.Player.Lives);
		}
	}

	[Fact]
	public void ScoresSyncWithTheServerBothWaysAndKeepLoadingOffline()
	{
		using (var s = new Session())
		{
			// The local best (500) is set above the server's score (100), so opening the score
			// panel should push 500 up to the server.
			GameStatistics.Distance = 500;
			s.Http("/score", "dui", GameSettings.DUI, "score", "100");
			s.Run("click Score", "wait 1");
			Assert.Contains("text Best: 500", s.Screen);
			Assert.Contains("text Rank: #1", s.Screen);
			Assert.Contains("text RowPlayer: ann", s.Screen);
			Assert.DoesNotContain("LoadingIcon", s.Screen);
			Assert.Equal("{\"score\":500}", s.Http("/score?dui=" + GameSettings.DUI));
			// Now the server holds more (900), and opening the panel again should pull it down
			// into the local best.
			s.Http("/score", "dui", GameSettings.DUI, "score", "900");
			s.Run("click Close", "wait 1", "click Score", "wait 1");
			Assert.Contains("text Best: 900", s.Screen);
			Assert.Equal(900, GameStatistics.Distance);
			// With the network off the loading icon stays, the rank shows "--" and no rows of
			// players are listed.
			s.Run("click Close", "wait 1", "network off", "click Score", "wait 2");
			Assert.Contains("sprite LoadingIcon", s.Screen);
			Assert.Contains("text Rank: --", s.Screen);
			Assert.DoesNotContain("RowPlayer", s.Screen);
		}
	}

	[Fact]
	public void PremiumOpensFromTheMenuAndCloses()
	{
		using (var s = new Session())
		{
			s.Run("click Premium", "wait 1");
			Assert.Equal(HTSequenceId.PremiumScreen, s.Panel);
			s.Run("click Close", "wait 1");
			Assert.Equal(HTSequenceId.MainMenuScreen, s.Panel);
			// The premium panel is expected to offer no Buy button.
			Assert.DoesNotContain("button Buy", s.Screen);
		}
	}

	[Fact]
	public void ShowAdAndCrateButtonsWorkAndTheRoadDataCopyLoads()
	{
		using (var s = new Session())
		{
			Assert.Contains("gui: [Show Ad], [Crate On/Off]", s.Screen);
			// The crate button is pressed twice, and the log should hold one light-on and one
			// light-off line from the glow, in that order.
			s.Run("gui Show Ad", "gui Crate On/Off", "wait 0.1", "gui Crate On/Off", "wait 0.1");
			Assert.Contains("Result Finished", Engine.log);
			Assert.Equal(new[] { "shaderGlow: light on", "shaderGlow: light off" }, Engine.log.Where(l => l.StartsWith("shaderGlow")));
			s.Play();
			// Debug.LogError adds to Engine.errors, so zero here means nothing in this whole flow
			// logged an error.
			Assert.Equal(0, Engine.errors);
		}
	}
}
