/*
 * Builds the world from a preferences file, draws one frame, then runs one text command a line. A
 * command that parses is echoed with "> " and followed by the current screen items. A malformed
 * line prints "? " and is otherwise ignored. The loop ends on quit, when the game quits, or at end
 * of input, and preferences are saved before exiting.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the world, then reads one command a line and prints the screen after each.
/// Commands: wait S, hold KEY... S, press KEY, type TEXT, click X Y, hover X Y, resize W H, look, quit.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// GAME_PREFS overrides the default file in the user's home folder.
		string prefs = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-game-prefs");
		World.Build(prefs);
		Driver.Frame();
		string line;
		while (!Driver.HasQuit && (line = Console.ReadLine()) != null)
		{
			string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) continue;
			try
			{
				if (!Run(word)) break;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + line);
				continue;
			}
			Console.WriteLine("> " + line);
			foreach (GuiItem item in Driver.LastScreen) Console.WriteLine(item);
		}
		PlayerPrefs.Save();
		Console.WriteLine(Driver.HasQuit ? "the game has quit" : "end of input");
		return 0;
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same in every locale.
	/// </summary>
	private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	private static bool Run(string[] word)
	{
		switch (word[0])
		{
			case "wait": Driver.Wait(Number(word[1])); break;
			// The last word is the seconds and the words between are keys: "hold up space 0.2"
			// holds up and space for 0.2 s.
			case "hold": Driver.Hold(Number(word[word.Length - 1]), word.Skip(1).Take(word.Length - 2).ToArray()); break;
			case "press": Driver.Press(word[1]); break;
			case "type": Driver.Type(string.Join(" ", word.Skip(1))); break;
			case "click": Driver.Click(Number(word[1]), Number(word[2])); break;
			case "hover": Driver.Hover(Number(word[1]), Number(word[2])); break;
			// The casts truncate, so 800.9 becomes 800.
			case "resize": Driver.Resize((int)Number(word[1]), (int)Number(word[2])); break;
			case "look":
				foreach (GameObject go in Driver.Roots)
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:F2}, {2:F2}, {3:F2})", go.name, go.transform.position.x, go.transform.position.y, go.transform.position.z));
				break;
			case "quit": return false;
			default: throw new FormatException();
		}
		return true;
	}
}
