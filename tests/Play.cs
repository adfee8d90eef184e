using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's world for a test and reads its screen.</summary>
public static class Play
{
	/// <summary>Builds the world with fresh preferences; stored ones may be set before the first frame.</summary>
	public static void New(int seed = 1)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "game-prefs-test-" + Guid.NewGuid().ToString("N"));
		UnityEngine.Random.seed = seed;
		World.Build(prefs);
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static T Master<T>() where T : Component { return Find("MasterCube").GetComponent<T>(); }
	public static Transform Player { get { return Find("Player").transform; } }

	public static bool Shows(string text) { return Driver.LastScreen.Any(i => i.text.Contains(text)); }

	public static GuiItem Item(string text) { return Driver.LastScreen.First(i => i.text.Contains(text)); }

	/// <summary>Runs frames until the condition holds; fails after the time limit.</summary>
	public static void Until(Func<bool> condition, float seconds, string what)
	{
		for (int i = (int)(seconds / Driver.Step); !condition(); i--)
		{
			Assert.True(i > 0, "timed out waiting for " + what);
			Driver.Frame();
		}
	}

	/// <summary>Walks up to the angel and waits for its menu.</summary>
	public static void OpenMenu()
	{
		Driver.Wait(2);
		Driver.Hold(0.4f, "up");
		Until(() => Shows("ちょっと遊んで行くかい？"), 5, "the menu");
	}

	public static void Click(GuiItem item) { Driver.Click(item.place.x + item.place.width / 2, item.place.y + item.place.height / 2); }
}
