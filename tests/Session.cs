using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One player's session: a fresh engine, PlayerPrefs in a fresh file, the leaderboard stand-in on a free
/// loopback port, and the host's scenes, driven with the host's commands.
/// </summary>
public sealed class Session : IDisposable
{
	readonly LeaderboardServer server;
	readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
	public readonly string Url;

	public Session(string nick = "ann", bool tutorialSeen = true)
	{
		PlayerPrefs.path = prefs;
		if (nick != null)
		{
			PlayerPrefs.SetString(GameSettings.PP_NICK_KEY, nick);
			PlayerPrefs.SetString(GameSettings.PP_UnregisteredUser, "");
		}
		if (tutorialSeen)
			PlayerPrefs.SetString("First Play", "");
		int port = LeaderboardServer.FreePort();
		server = new LeaderboardServer(port);
		server.Start();
		Url = "http://127.0.0.1:" + port;
		Start();
	}

	/// <summary>Starts the game as a player does: a fresh engine loading "Main".</summary>
	public void Start()
	{
		Engine.Reset();
		((IDictionary)typeof(NotificationCenter).GetField("listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		UnityEngine.Random.seed = 3;
		Scenes.Register(Url);
		Engine.LoadScene("Main");
		Run("wait 1");
	}

	public string Run(params string[] lines) { return string.Concat(lines.Select(Program.Run)); }
	public string Screen { get { return Program.Screen(); } }
	public HTSequenceId Panel { get { return UIController.Instance.currentPanelId; } }
	public PlayerController Player { get { return PlayerController.Instance; } }

	public void Play()
	{
		Run("click Play", "wait 1");
		Assert.Equal(HTSequenceId.GamePlayScreen, Panel);
	}

	/// <summary>Steps frames until the condition holds, at most the given game seconds.</summary>
	public bool WaitFor(Func<bool> condition, float seconds = 60)
	{
		for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
			Engine.Step(Program.FrameTime);
		return condition();
	}

	/// <summary>Fast down the track into the next block ahead, in its lane; true once the hit landed.</summary>
	public bool HitNextObstacle()
	{
		var motor = Player.pathMotor;
		var block = RoadBuilder.Instance.tubeNodeInfos.Select(n => n.envSpawnInfo).Distinct().SelectMany(e => e.objectCollection)
			.Where(o => o.name == "Block" && o.distance > motor.m_position + 100).OrderBy(o => o.distance).First();
		Player.vehicleOuterPivot.localRotation = Quaternion.Euler(0, 0, block.angle);
		motor.cSpeed = 1000;
		int hits = Player.playerHitSFX.timesPlayed;
		return WaitFor(() => Player.playerHitSFX.timesPlayed > hits, 10);
	}

	/// <summary>Hits blocks until no life is left, then waits out the death sequence.</summary>
	public void Die()
	{
		while (Player.Lives > 0)
			Assert.True(HitNextObstacle());
		Run("wait 1.5");
		Assert.Equal(HTSequenceId.GameOverScreen, Panel);
	}

	public string Http(string path, params string[] form)
	{
		using (var client = new HttpClient())
		{
			var pairs = Enumerable.Range(0, form.Length / 2).Select(i => new KeyValuePair<string, string>(form[2 * i], form[2 * i + 1]));
			var answer = form.Length == 0 ? client.GetAsync(Url + path).Result : client.PostAsync(Url + path, new FormUrlEncodedContent(pairs)).Result;
			return answer.Content.ReadAsStringAsync().Result;
		}
	}

	public void Dispose()
	{
		server.Dispose();
		File.Delete(prefs);
	}
}
