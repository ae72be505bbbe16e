// Stand-in for the Unity engine's platform services: time, screen, input, PlayerPrefs in a text
// file, Resources from a folder and a host registry, scene loading, logging and URLs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768 and 160 dpi unless the host sets them; Unity reports the real
		/// screen.
		/// </summary>
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static float dpi { get; internal set; } = 160;
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool mouseDown, mouseHeld, mouseUp;
		internal static Vector3 mouse;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		internal static Touch[] frameTouches = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 can be down here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
		public static int touchCount { get { return frameTouches.Length; } }
	}

	/// <summary>Ints in a text file of key=value lines; a missing key reads 0.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string filePath = "playerprefs.txt";

		static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Save(); }

		internal static string path
		{
			get { return filePath; }
			set { filePath = value; values = null; }
		}

		static Dictionary<string, int> stored
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(filePath))
						foreach (string line in File.ReadAllLines(filePath))
						{
							int eq = line.LastIndexOf('=');
							int v;
							if (eq > 0 && int.TryParse(line.Substring(eq + 1), out v)) values[line.Substring(0, eq)] = v;
						}
				}
				return values;
			}
		}

		public static int GetInt(string key) { int v; return stored.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { stored[key] = value; }
		public static void Save()
		{
			if (values == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(filePath, lines);
		}
	}

	public sealed class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public sealed class Texture2D : Object
	{
		readonly Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public int width { get; private set; }
		public int height { get; private set; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		/// <summary>
		/// Does nothing; Unity uploads the pixels set with SetPixel to the graphics card.
		/// </summary>
		public void Apply() { }
	}

	public sealed class Font : Object { }

	public sealed class GUISkin : Object { }

	/// <summary>
	/// What the host registered under the path, else a file under the Resources folder beside the
	/// program, else (for a texture or no type) a blank 2 x 2 texture named after the path.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		internal static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type type)
		{
			Object obj;
			if (registered.TryGetValue(path, out obj) && (type == null || type.IsInstanceOfType(obj))) return obj;
			string dir = Path.GetDirectoryName(Path.Combine(folder, path));
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
					if (type == null || type == typeof(TextAsset))
						return new TextAsset { name = path, bytes = File.ReadAllBytes(file) };
			// Unity gives null for a path with no resource; this stub gives a blank texture
			// instead.
			if (type == null || type == typeof(Texture2D)) return new Texture2D(2, 2) { name = path };
			return null;
		}
	}

	public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

	public sealed class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, 0); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLoad(name, 1); }
		public static void Quit() { EngineHost.quitRequested = true; }
		/// <summary>
		/// Only prints the address; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + message); }
	}

	public static class WWW
	{
		/// <summary>Escapes for a URL query, space as +.</summary>
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
