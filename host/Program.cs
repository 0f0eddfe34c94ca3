// The host's part of Unity: loads the "Main" scene, runs frames of 1/60 s and plays the typed commands.
// Settings: LEADERBOARD_URL (default http://127.0.0.1:5055) and PLAYERPREFS_FILE (default PlayerPrefs.json).
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Fixed length of every simulated frame; wait divides its seconds by it, so "wait 1" runs 60
	/// frames.
	/// </summary>
	public const float FrameTime = 1 / 60f;

	public static void Main()
	{
		Engine.echo = true;
		PlayerPrefs.path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json";
		// Scenes must be registered before the first LoadScene, which asks for "Main" by the name
		// registered here.
		Scenes.Register(Environment.GetEnvironmentVariable("LEADERBOARD_URL") ?? "http://127.0.0.1:5055");
		Engine.LoadScene("Main");
		Console.WriteLine("Commands: click NAME, type TEXT, key NAME, hold left|right|none, touch X Y, release, gui LABEL, wait SECONDS, network on|off, screen, quit");
		// The first screen is printed only after 60 frames have run, so it shows the state as it
		// stands one second in.
		Console.Write(Run("wait 1") + Run("screen"));
		string line;
		// Ends on end of input, where ReadLine returns null, or on a line that trims to quit; quit
		// itself never reaches Run.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(Run(line));
	}

	/// <summary>Plays one command line and returns what it shows; an input runs one frame, as it would come in one.</summary>
	public static string Run(string line)
	{
		// The text is taken before the frame runs, so an input's message reports on the state it
		// was given in.
		string shown = Play(line);
		// Only input commands step a frame here: wait steps its own, and screen, network and
		// unknown lines step none; the word boundary keeps "keys" from matching key.
		if (Regex.IsMatch(line, @"^\s*(click|type|key|hold|touch|release|gui)\b"))
			Engine.Step(FrameTime);
		return shown;
	}

	static string Play(string line)
	{
		// At most two parts: "type hello world" gives the command type and the argument "hello
		// world".
		var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		// A blank line prints nothing and, as it matches no input command, runs no frame either.
		if (words.Length == 0)
			return "";
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "click":
				// The open panel's items come before every item in the scene, so "click Close"
				// hits the Close on screen although Score, Premium and Tutorial each have one.
				var panel = OpenPanel();
				var item = (panel != null ? panel.GetComponentsInChildren<tk2dUIItem>() : new tk2dUIItem[0])
					.Concat(UnityEngine.Object.FindObjectsOfType(typeof(tk2dUIItem)).Cast<tk2dUIItem>()).FirstOrDefault(i => i.name == arg);
				return item != null && item.Click() ? "" : "No button " + arg + " on screen\n";
			case "type":
				return Engine.Type(arg) ? "" : "No keyboard open\n";
			case "key":
				KeyCode key;
				// Case-insensitive, so "key space" finds KeyCode.Space.
				if (!Enum.TryParse(arg, true, out key))
					return "Unknown key " + arg + "\n";
				Engine.PressKey(key);
				return "";
			case "hold":
				// Any argument but left or right, none or a typo alike, holds 0.
				Engine.Hold(arg == "left" ? -1 : arg == "right" ? 1 : 0);
				return "";
			case "touch":
				var xy = arg.Split(' ');
				Engine.Touch(float.Parse(xy[0]), float.Parse(xy[1]));
				return "";
			case "release":
				Engine.Release();
				return "";
			case "gui":
				Engine.PressGui(arg);
				return "";
			case "wait":
				// Seconds are read with the invariant culture and rounded to frames: 0.5 gives 30,
				// and 0.01 gives 0.6, which rounds to 1.
				int frames = Mathf.RoundToInt(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / FrameTime);
				// At least one frame runs, so "wait 0" still advances time.
				for (int i = 0; i < Math.Max(frames, 1); i++)
					Engine.Step(FrameTime);
				return "";
			case "network":
				// Any argument other than on turns the network off.
				Engine.SetNetwork(arg == "on");
				return "";
			case "screen":
				return Screen();
			default:
				return "Unknown command " + words[0] + "\n";
		}
	}

	static UIPanel OpenPanel()
	{
		var ui = UIController.Instance;
		// Null when there is no UIController or no panel carries the current id.
		return ui == null ? null : ui.panels.FirstOrDefault(p => p.panelId == ui.currentPanelId);
	}

	/// <summary>The open panel with its visible texts, buttons and sprites, then the GUI buttons.</summary>
	public static string Screen()
	{
		var text = new StringBuilder();
		var panel = OpenPanel();
		// The header names the current id, such as [MainMenuScreen], even when that panel is
		// inactive; its contents are listed only when it is active in the hierarchy.
		text.AppendLine("[" + (panel == null ? "no panel" : panel.panelId.ToString()) + "]");
		if (panel != null && panel.gameObject.activeInHierarchy)
		{
			foreach (var mesh in panel.GetComponentsInChildren<tk2dTextMesh>().Where(m => m.renderer.enabled))
				text.AppendLine("  text " + mesh.name + ": " + mesh.text);
			foreach (var button in panel.GetComponentsInChildren<tk2dUIItem>())
				text.AppendLine("  button " + button.name);
			// Hidden, fully transparent and Background sprites are left out; a width shows only
			// for an x scale other than 1 and under 2, so the 960-wide flashes print none while a
			// sprite scaled 0.45 prints width 0.45.
			foreach (var sprite in panel.GetComponentsInChildren<tk2dBaseSprite>().Where(s => s.renderer.enabled && s.color.a > 0 && s.name != "Background"))
				text.AppendLine("  sprite " + sprite.name + (sprite.transform.localScale.x != 1 && sprite.transform.localScale.x < 2 ? " width " + sprite.transform.localScale.x.ToString("0.00") : "") + (sprite.color != Color.white ? " " + sprite.color : ""));
		}
		var player = PlayerController.Instance;
		// The world line needs a started player; the vehicle starts 85 below the axis, so any
		// inner pivot height above 0 counts as the far wall.
		if (player != null && player.hasStarted)
			text.AppendLine(string.Format("  world: vehicle at {0:0} degrees{1}; in view {2} road sections, {3} obstacles, {4} fuel cells",
				player.vehicleOuterPivot.localRotation.eulerAngles.z, player.vehicleInnerPivot.localPosition.y > 0 ? " on the far wall" : "",
				UnityEngine.Object.FindObjectsOfType(typeof(RoadSection)).Length, UnityEngine.Object.FindObjectsOfType(typeof(Obstacle)).Length,
				UnityEngine.Object.FindObjectsOfType(typeof(FuelCell)).Length));
		if (Engine.GuiLabels.Any())
			text.AppendLine("  gui: " + string.Join(", ", Engine.GuiLabels.Select(l => "[" + l + "]")));
		return text.ToString();
	}
}
