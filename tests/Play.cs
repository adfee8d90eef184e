using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's world for a test and reads its screen.</summary>
public static class Play
{
	/// <summary>Builds the world with fresh preferences; stored ones may be set before the first frame.</summary>
	public static string New(int seed = 1, string prefs = null)
	{
		prefs = prefs ?? Path.Combine(Path.GetTempPath(), "game-prefs-test-" + Guid.NewGuid().ToString("N"));
		UnityEngine.Random.seed = seed;
		World.Build(prefs);
		return prefs;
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

	/// <summary>
	/// Plays as a player would: turns toward where the nearest target (by default a standing enemy)
	/// is going, walks up and jumps forward onto its head, until none is left.
	/// </summary>
	public static void StompAll(float seconds, Func<GameObject[]> targets = null)
	{
		targets = targets ?? (() => GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.GetComponent<EnemyMotor>().IsKnockDown() == 0).ToArray());
		var last = new Dictionary<GameObject, Vector3>();
		for (int frames = (int)(seconds / Driver.Step); ; frames--)
		{
			GameObject[] standing = targets();
			if (standing.Length == 0) return;
			Assert.True(frames > 0, "enemies left standing");
			Transform p = Player;
			GameObject target = standing.OrderBy(e => Vector3.Distance(e.transform.position, p.position)).First();
			Vector3 velocity = last.TryGetValue(target, out Vector3 before) ? (target.transform.position - before) / Driver.Step : Vector3.zero;
			foreach (GameObject e in standing) last[e] = e.transform.position;
			// A forward jump carries the kicker 4.5 units a second; it passes head height 0.76 s after
			// take-off, 3.42 units ahead.
			Vector3 local = p.InverseTransformPoint(target.transform.position + velocity * 0.76f);
			float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
			float distance = new Vector2(local.x, local.z).magnitude;
			if (Mathf.Abs(angle) > 5) Driver.Hold(Driver.Step, angle > 0 ? "right" : "left");
			else if (Mathf.Abs(distance - 3.42f) < 0.25f && p.position.y < 0.5f)
			{
				Driver.Hold(0.06f, "up", "space");
				Land();
				last.Clear();
			}
			else Driver.Hold(Driver.Step, distance > 3.42f ? "up" : "down");
		}
	}

	/// <summary>Walks toward the nearest enemy, then stands facing it until the player is knocked down.</summary>
	public static void AwaitKick(float seconds, Func<bool> hit)
	{
		for (int frames = (int)(seconds / Driver.Step); !hit(); frames--)
		{
			Assert.True(frames > 0, "no kick on the head");
			GameObject target = GameObject.FindGameObjectsWithTag("Enemy").OrderBy(e => Vector3.Distance(e.transform.position, Player.position)).FirstOrDefault();
			Vector3 local = target ? Player.InverseTransformPoint(target.transform.position) : Vector3.forward;
			float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
			if (Mathf.Abs(angle) > 5) Driver.Hold(Driver.Step, angle > 0 ? "right" : "left");
			else if (new Vector2(local.x, local.z).magnitude > 6) Driver.Hold(Driver.Step, "up");
			else Driver.Frame();
		}
	}

	/// <summary>Turns the player to the heading (degrees) and walks for the seconds.</summary>
	public static void Walk(float heading, float seconds)
	{
		for (int i = 0; i < 500; i++)
		{
			float turn = Mathf.Repeat(heading - Player.eulerAngles.y + 180, 360) - 180;
			if (Mathf.Abs(turn) < 1.5f) break;
			Driver.Hold(Driver.Step, turn > 0 ? "right" : "left");
		}
		if (seconds > 0) Driver.Hold(seconds, "up");
	}

	/// <summary>Waits for the player to come down and settle.</summary>
	public static void Land()
	{
		Until(() => Player.position.y < 0.5f, 3, "the landing");
		Driver.Wait(0.3f);
	}

	/// <summary>Opens the menu and starts a level with its digit key.</summary>
	public static void StartLevel(string key)
	{
		OpenMenu();
		Driver.Press(key);
		Until(() => Shows("経過時間："), 3, "the timer");
	}

	/// <summary>Waits for the game to end and the angel's menu to come back.</summary>
	public static void MenuBack(string what)
	{
		Until(() => GameObject.Find("AngelPrefab(Clone)"), 30, what);
	}

	public static void Click(GuiItem item) { Driver.Click(item.place.x + item.place.width / 2, item.place.y + item.place.height / 2); }
}
