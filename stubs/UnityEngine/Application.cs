// Stand-in for the Unity engine: Application, Screen, Time and PlayerPrefs of a standalone player.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		/// Ends the loop; the player writes the preferences on quitting.
		public static void Quit() { Driver.quit = true; PlayerPrefs.Save(); }
	}

	public static class Screen
	{
		internal static int itsWidth = 800, itsHeight = 600;
		public static int width { get { return itsWidth; } }
		public static int height { get { return itsHeight; } }
		public static bool showCursor = true;
	}

	public static class Time
	{
		internal static double now;
		public static float time { get { return (float)now; } }
		/// <summary>
		/// deltaTime is always the fixed 0.02 s step here, unlike Unity, where it is the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Driver.Step; } }
	}

	/// Kept in one file, whose path the host sets; read at start, written by Save.
	public static class PlayerPrefs
	{
		internal static string path;
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal static void Load(string thePath)
		{
			path = thePath;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] part = line.Split('\t');
				if (part.Length != 3) continue;
				if (part[1] == "i") values[part[0]] = int.Parse(part[2], CultureInfo.InvariantCulture);
				else if (part[1] == "f") values[part[0]] = float.Parse(part[2], CultureInfo.InvariantCulture);
				else values[part[0]] = part[2];
			}
		}

		/// <summary>
		/// Writes a single tab-separated text file, unlike Unity, which stores preferences per
		/// platform (the registry on Windows).
		/// </summary>
		public static void Save()
		{
			if (path == null) return;
			var lines = new List<string>();
			foreach (var pair in values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				lines.Add(pair.Key + "\t" + type + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value));
			}
			File.WriteAllLines(path, lines);
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
	}
}
