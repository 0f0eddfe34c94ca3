// Stand-in for the Unity engine (not Unity itself): time, input, GUI buttons, application, PlayerPrefs, WWW,
// logging and the iAd banner, all fed or shown by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Unity smooths deltaTime over recent frames; this stub returns the current frame's scaled
		/// step unchanged.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; internal set; }

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public static class Input
	{
		internal static float axis;
		internal static bool touching;
		internal static KeyCode keyDown;

		public static Vector3 mousePosition { get; internal set; }

		/// <summary>Only "Horizontal" is fed: -1, 0 or 1 from the host's hold.</summary>
		public static float GetAxisRaw(string axisName) { return axisName == "Horizontal" ? axis : 0; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == keyDown; }
		public static bool GetMouseButton(int button) { return button == 0 && touching; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, writable fields here, whereas Unity's Screen.width and Screen.height
		/// are read-only and report the real screen size.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
	}

	public static class GUI
	{
		internal static readonly List<string> pressed = new List<string>();
		internal static readonly List<string> shown = new List<string>();

		/// <summary>True once, in the frame after the host presses this label.</summary>
		public static bool Button(Rect position, string text)
		{
			// The position rectangle is ignored here, unlike Unity, which lays out and draws the
			// button in it; the host only sees the collected labels.
			shown.Add(text);
			return pressed.Remove(text);
		}
	}

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard last;

		public string text;

		public static TouchScreenKeyboard Open(string text)
		{
			last = new TouchScreenKeyboard { text = text };
			return last;
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Builds the registered scene at the start of the next frame.</summary>
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name); }
	}

	public static class SystemInfo
	{
		/// <summary>Stable for this machine and user.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				var bytes = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(bytes).ToLowerInvariant();
			}
		}
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unity unloads unreferenced assets over time; this stub only runs the .NET garbage
			// collector and returns an operation that is already done.
			GC.Collect();
			return new AsyncOperation { isDone = true };
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(Convert.ToString(message)); }

		public static void LogError(object message)
		{
			Engine.errors++;
			Engine.Write("ERROR: " + message);
		}
	}

	/// <summary>Kept in a JSON file whose path is a setting; written on every change.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.json";
		static string loadedPath;
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (loadedPath != path)
				{
					loadedPath = path;
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			File.WriteAllText(path, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				File.WriteAllText(path, JsonSerializer.Serialize(values));
		}

		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("f") ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
	}

	/// <summary>Real HTTP, done before the constructor returns; error is set when there is no network, the server
	/// can't be reached or it answers a status other than 2xx.</summary>
	public class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				error = "Network unreachable";
				return;
			}
			try
			{
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null)
					request.Content = new FormUrlEncodedContent(form.fields);
				using (var response = client.Send(request))
				{
					text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// All three draw methods are empty, unlike Unity, which draws these gizmos in the scene
		/// view.
		/// </summary>
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class Mesh
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	/// <summary>The iAd banner: shows and hides in the log (no ad service here).</summary>
	public class ADBannerView
	{
		public enum Type { Banner }
		public enum Layout { Bottom }

		bool shown;

		/// <summary>
		/// The type and layout arguments are ignored, and no banner object is built.
		/// </summary>
		public ADBannerView(Type type, Layout layout) { }

		public bool visible
		{
			get { return shown; }
			set
			{
				if (shown != value)
					Debug.Log(value ? "iAd banner shown" : "iAd banner hidden");
				shown = value;
			}
		}
	}
}
