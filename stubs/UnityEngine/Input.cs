// Stand-in for the Unity engine: keyboard input by Unity key names, with virtual axes and buttons the host maps to keys.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<string> down = new HashSet<string>();
		internal static readonly HashSet<string> blocked = new HashSet<string>();
		internal static readonly Dictionary<string, string[]> axes = new Dictionary<string, string[]>();
		internal static string typed = "";

		private static bool Held(string key) { return key != null && held.Contains(key) && !blocked.Contains(key); }
		private static bool Down(string key) { return key != null && down.Contains(key) && !blocked.Contains(key); }
		private static string[] Keys(string axisName)
		{
			if (!axes.TryGetValue(axisName, out string[] keys)) throw new UnityException("Input Axis " + axisName + " is not setup.");
			return keys;
		}

		/// <summary>
		/// Jumps straight to -1, 0 or 1 from the two keys; Unity smooths keyboard axes over time.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			string[] keys = Keys(axisName);
			return (Held(keys[0]) ? 1 : 0) - (Held(keys[1]) ? 1 : 0);
		}
		public static bool GetButton(string buttonName) { return Held(Keys(buttonName)[0]); }
		public static bool GetButtonDown(string buttonName) { return Down(Keys(buttonName)[0]); }
		public static bool GetKeyDown(string name) { return Down(name); }
		public static string inputString { get { return typed; } }
		public static void ResetInputAxes() { blocked.UnionWith(held); }
	}

	public class UnityException : System.Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
