// Stand-in for what Unity takes from the device: Time, Input (touches and keys, set by the player),
// Screen, Application, Debug (to stderr), PlayerPrefs (a plain key=value file) and Resources (the
// files under src/Resources, copied beside the build).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<string> heldKeys = new HashSet<string>();

		/// <summary>
		/// Set by the player for each frame, as the touch screen reports it.
		/// </summary>
		public static Touch[] touches { get; set; } = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static bool GetKey(string name) { return heldKeys.Contains(name); }

		public static void SetKey(string name, bool held)
		{
			if (held)
				heldKeys.Add(name);
			else
				heldKeys.Remove(name);
		}
	}

	public static class Screen
	{
		static int pendingWidth = 1280, pendingHeight = 720;

		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		/// <summary>
		/// Takes effect at the end of the frame, as in Unity (or when the scene loads).
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			pendingWidth = width;
			pendingHeight = height;
		}

		internal static void Apply()
		{
			width = pendingWidth;
			height = pendingHeight;
		}
	}

	public static class Application
	{
		public static bool isPlaying { get { return Engine.IsLoaded; } }

		public static void Quit() { Engine.QuitRequested = true; }

		public static void OpenURL(string url) { Console.WriteLine("[the browser opens " + url + "]"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		/// <summary>
		/// The file the prefs live in; the player and the tests choose it.
		/// </summary>
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, int>();
					if (File.Exists(path)) {
						foreach (string line in File.ReadAllLines(path)) {
							int eq = line.IndexOf('=');
							if (eq > 0)
								values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values)
				lines.Add(pair.Key + "=" + pair.Value);
			lines.Sort(StringComparer.Ordinal);
			File.WriteAllLines(path, lines);
		}

		internal static void Unload() { values = null; }
	}

	public static class Resources
	{
		/// <summary>
		/// Sprites are the image files of the folder, sorted by name; a sprite's name is its file name.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			List<T> found = new List<T>();
			if (typeof(T) == typeof(Sprite) && Directory.Exists(folder)) {
				string[] files = Directory.GetFiles(folder);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
					found.Add((T)(Object)new Sprite(Path.GetFileNameWithoutExtension(file), Vector2.one));
			}
			return found.ToArray();
		}
	}
}
