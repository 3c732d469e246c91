// Stand-in for the Unity engine (a host that is not rebuilt): time, input, screen, application,
// player preferences, resources, the log and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, time, timeSinceLevelLoad, timeScale = 1;
		public static int frameCount;
		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			deltaTime = time = timeSinceLevelLoad = 0;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> press = new HashSet<KeyCode>(), hold = new HashSet<KeyCode>(), release = new HashSet<KeyCode>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		/// <summary>Set by the host; read by the game.</summary>
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static DeviceOrientation deviceOrientation;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }

		internal static void Advance()
		{
			before = new HashSet<KeyCode>(held);
			held.ExceptWith(released);
			released = new HashSet<KeyCode>(press);
			held.UnionWith(press);
			held.UnionWith(hold);
			held.ExceptWith(release);
			press.Clear(); hold.Clear(); release.Clear();
		}
		internal static void Clear()
		{
			held.Clear(); before.Clear(); released.Clear();
			press.Clear(); hold.Clear(); release.Clear();
			touches = new Touch[0];
			acceleration = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed here unless a caller sets them; Unity reports the real screen size and does not
		/// let it be set.
		/// </summary>
		public static int width = 1280, height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) { Host.RequestLevel(index); }
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		/// <summary>
		/// Only records the URL for the host; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Host.openedUrls.Add(url); }
		/// <summary>
		/// Only sets the flag that stops Host.Run; Unity closes the player.
		/// </summary>
		public static void Quit() { Host.quit = true; }
	}

	/// <summary>Kept in a JSON file (PlayerPrefs.path), written on every change.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.json";
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != path)
				{
					loadedFrom = path;
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		static void Set(string key, string value)
		{
			if (value == null) Values.Remove(key);
			else Values[key] = value;
			File.WriteAllText(path, JsonSerializer.Serialize(values));
		}
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			// A stored value that is not a whole number makes int.Parse throw here, where Unity
			// returns the default for a key saved as another type.
			return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void DeleteKey(string key) { Set(key, null); }
		/// <summary>
		/// Does nothing, since Set has already written the file; Unity writes its preferences to
		/// disk here.
		/// </summary>
		public static void Save() { }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object o;
			if (!Host.resources.TryGetValue(path, out o)) return null;
			GameObject go = o as GameObject;
			return go != null && !type.IsInstanceOfType(go) ? go.GetComponent(type) : o;
		}
		/// <summary>
		/// Does nothing here; Unity frees the assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Writes to the player log (Debug.path), as Unity's player does, not to standard output.</summary>
	public static class Debug
	{
		public static string path = "Player.log";
		static StreamWriter log;
		public static void Log(object message)
		{
			if (log == null)
			{
				log = new StreamWriter(path, false);
				AppDomain.CurrentDomain.ProcessExit += delegate { log.Flush(); };
			}
			log.WriteLine(message);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A real HTTP GET; a coroutine that yields it resumes when it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> task;
		public WWW(string url) { task = client.GetStringAsync(url); }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted || task.IsCanceled ? (task.Exception != null ? task.Exception.InnerException.Message : "canceled") : null; } }
		public string text { get { return task.IsCompletedSuccessfully ? task.Result : ""; } }
	}
}
