/*
 * Checks rules that live in stored preferences, the level menu, the enemy roster, screen layout,
 * tile UVs and enemy behaviour by running the game through Play and Driver. Each fact starts with
 * Play.New, which builds a fresh world on a new preferences path without running a frame. Values
 * written to PlayerPrefs right after that are therefore in place when the first frame reads them.
 * Many facts end by asserting that Driver.Exceptions is still zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, grouped by part.</summary>
public class LevelRules
{
	/// <summary>
	/// Walks along heading 0 for 16.4 s, jumps forward and waits for the player to drop below y 0.
	/// The extra 6 s give the game time to end the run before the caller reads the failure count.
	/// </summary>
	private static void FailLevelOne()
	{
		Play.StartLevel("1");
		Play.Walk(0, 16.4f);
		Driver.Hold(0.06f, "up", "space");
		Play.Until(() => Play.Player.position.y < 0, 3, "the fall");
		Driver.Wait(6);
	}

	[Fact]
	public void AFailedGameUnlocksTheNextLevelOnlyPastThirtyFailures()
	{
		// Each pair holds the stored failure count and the ClearLevel value expected after one
		// more failure. A 300th failure unlocks level 1, while a 30th leaves ClearLevel at 0.
		foreach ((int failures, int unlocked) in new[] { (299, 1), (29, 0) })
		{
			Play.New();
			PlayerPrefs.SetFloat("HighScoreL0", 10000);
			PlayerPrefs.SetInt("FailedGameL1", failures);
			FailLevelOne();
			Assert.Equal(failures + 1, PlayerPrefs.GetInt("FailedGameL1"));
			Assert.Equal(unlocked, PlayerPrefs.GetInt("ClearLevel"));
		}
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void RevisionGateResetsTheBonusStagesOnce()
	{
		// Each row holds a stored revision and the level 4 and level 5 scores expected after one
		// frame. Revision 0 resets both to 10000, revision 1 resets only level 5, and revision 2
		// changes neither. Level 0 keeps 20 every time, and the revision always ends at 2.
		foreach ((int revision, float level4, float level5) in new[] { (0, 10000f, 10000f), (1, 40f, 10000f), (2, 40f, 50f) })
		{
			Play.New();
			PlayerPrefs.SetFloat("HighScoreL0", 20);
			PlayerPrefs.SetFloat("HighScoreL4", 40);
			PlayerPrefs.SetFloat("HighScoreL5", 50);
			PlayerPrefs.SetInt("BonusStageRevision", revision);
			Driver.Frame();
			Assert.Equal(20, PlayerPrefs.GetFloat("HighScoreL0"));
			Assert.Equal(level4, PlayerPrefs.GetFloat("HighScoreL4"));
			Assert.Equal(level5, PlayerPrefs.GetFloat("HighScoreL5"));
			Assert.Equal(2, PlayerPrefs.GetInt("BonusStageRevision"));
		}
	}

	[Fact]
	public void ProtectorAbsorbsAHitAndAddsItsPenalty()
	{
		Play.New();
		// With only level 1 cleared, a stored protector level of 3 reads back as 1 after the first
		// frame.
		PlayerPrefs.SetInt("ClearLevel", 1);
		PlayerPrefs.SetInt("ProtectorLevel", 3);
		Driver.Frame();
		Assert.Equal(1, Play.Player.GetComponent<PlayersEquipments>().GetProtectorLevel());

		Play.New();
		PlayerPrefs.SetInt("ClearLevel", 2);
		PlayerPrefs.SetInt("ProtectorLevel", 1);
		Play.StartLevel("0");
		Play.Until(() => Play.Shows("防具+1"), 3, "the protector");
		Driver.Frame();
		// The item that follows the timer label on screen holds the timer's value. With the
		// protector on, that value starts between 1000 and 1002.
		Assert.InRange(float.Parse(Driver.LastScreen.SkipWhile(i => i.text != "経過時間：").ElementAt(1).text), 1000, 1002);
		Transform camera = GameObject.Find("Main Camera").transform;
		float tilt = 0;
		// Keeps the largest camera pitch seen until the protector label leaves the screen. The
		// absorbed kick must tilt the camera to 0.8 degrees.
		Play.AwaitKick(60, () => { tilt = Mathf.Max(tilt, camera.localEulerAngles.x); return !Play.Shows("防具+1"); });
		Assert.Equal(0.8f, tilt, 3);
		Driver.Wait(1);
		Assert.False(Play.Shows("やられた！"));
		Assert.True(Play.Player.position.y > 0);
		Assert.Equal(0, Driver.Exceptions);
	}
}

public class MenuRules
{
	[Fact]
	public void KeysNeedTheClearedLevelAndAnOpenMenu()
	{
		Play.New();
		PlayerPrefs.SetInt("ClearLevel", 4);
		// Digit keys are pressed before the angel's menu is open, so no level starts even with
		// ClearLevel 4.
		Driver.Wait(1);
		Driver.Press("0");
		Driver.Wait(0.5f);
		Assert.False(Play.Shows("Level-0"));
		Play.OpenMenu();
		Play.Click(Play.Item("はい"));
		Driver.Frame();
		// Once the first choice is clicked, level 3 appears as a button because ClearLevel is 4.
		Assert.Equal("button", Play.Item("Level-3 困難").kind);
		// Key 6 changes nothing and the prompt stays on screen, while the keypad key starts level
		// 5.
		Driver.Press("6");
		Driver.Wait(0.5f);
		Assert.True(Play.Shows("レベルを選んでね。"));
		Driver.Press("[5]");
		Play.Until(() => Play.Shows("Level-5"), 3, "level 5");
		Assert.Equal(0, Driver.Exceptions);
	}
}

public class RosterRules
{
	[Fact]
	public void SlotsAreReusedOnlyAfterAllAreGone()
	{
		Play.New();
		Driver.Frame();
		var roster = Play.Master<EnemyLister>();
		// The first two arrivals get slots 0 and 1. Freeing slot 0 alone does not recycle it, so
		// the next arrival gets 2. Once 1 and 2 are freed too, numbering restarts at 0, runs up to
		// itsMaxEnemys - 1, and returns -1 when every slot is taken.
		int first = roster.EnemyArrive(), second = roster.EnemyArrive();
		roster.EnemyGone(first);
		Assert.Equal(2, roster.EnemyArrive());
		roster.EnemyGone(second);
		roster.EnemyGone(2);
		Assert.Equal(0, roster.EnemyArrive());
		for (int i = 1; i < roster.itsMaxEnemys; i++) Assert.Equal(i, roster.EnemyArrive());
		Assert.Equal(-1, roster.EnemyArrive());
	}
}

public class ScreenRules
{
	[Fact]
	public void TallScreensGetBarsAndScaledGui()
	{
		Play.New();
		Driver.Wait(0.5f);
		// At 800x1200 the main view keeps the middle half, leaving 0.25 bars above and below. The
		// label's y of 305 is the 300-pixel bar plus 5. At 1600x1200 the same label rect doubles
		// to (20, 10, 400, 40).
		Driver.Resize(800, 1200);
		Driver.Wait(0.2f);
		Assert.Equal(new Rect(0, 0.25f, 1, 0.5f), GameObject.Find("Main Camera").GetComponent<Camera>().rect);
		Rect foot = GameObject.Find("FootCamera").GetComponent<Camera>().rect;
		Assert.Equal(0.275f, foot.y, 4);
		Assert.Equal(0.1f, foot.height, 4);
		Assert.Equal(new Rect(10, 305, 200, 20), Play.Item("Ver. 1.0").place);
		Driver.Resize(1600, 1200);
		Driver.Wait(0.2f);
		Assert.False(GameObject.Find("ScreenCamera").GetComponent<Camera>().enabled);
		Assert.Equal(new Rect(20, 10, 400, 40), Play.Item("Ver. 1.0").place);
	}
}

public class TileRules
{
	[Fact]
	public void UvRectangleTurnsByQuarters()
	{
		Play.New();
		Driver.Frame();
		var tile = GameObject.Find("FieldTile").GetComponent<PlaneToSquare>();
		Vector2 a = new Vector2(0.25f, 0.5f), b = new Vector2(0.5f, 0.5f), c = new Vector2(0.25f, 0), d = new Vector2(0.5f, 0);
		// Each quarter turn moves the corners a,b,c,d to c,a,d,b. Turn 7 gives the same UVs as
		// turn 3.
		var expected = new[] { new[] { a, b, c, d }, new[] { c, a, d, b }, new[] { d, c, b, a }, new[] { b, d, a, c }, new[] { b, d, a, c } };
		int[] turns = { 0, 1, 2, 3, 7 };
		for (int i = 0; i < turns.Length; i++)
		{
			tile.SetUV(new Rect(0.25f, 0.5f, 0.25f, 0.5f), turns[i]);
			Assert.Equal(expected[i], tile.GetComponent<MeshFilter>().mesh.uv);
		}
	}
}

public class EnemyRules
{
	private static int StepsIn(float seconds)
	{
		// Counts the sounds whose names start with "Step" that play during the wait.
		int before = Driver.Sounds.Count(s => s.StartsWith("Step"));
		Driver.Wait(seconds);
		return Driver.Sounds.Count(s => s.StartsWith("Step")) - before;
	}

	[Fact]
	public void AlbilinChasesRetreatsAndGoesHome()
	{
		Play.New();
		Driver.Wait(0.5f);
		var enemy = (GameObject)Object.Instantiate(Play.Master<EnemiesCaster>().GetEnemy(2), new Vector3(-6, -0.65f, -8), Quaternion.identity);
		Transform t = enemy.transform;
		Play.Until(() => enemy.GetComponent<EnemyMotor>().IsActive(), 3, "the rise");
		Driver.Wait(0.2f);
		Vector3 home = t.position;
		float far = Vector3.Distance(t.position, Play.Player.position);
		Play.Until(() => Vector3.Distance(t.position, Play.Player.position) < 1.2f, 10, "the chase");
		// The enemy is more than 5 units away when it rises, so the later closing distance is a
		// real chase.
		Assert.True(far > 5);
		Driver.Wait(1.5f);
		Assert.True(Vector3.Distance(t.position, Play.Player.position) > 1.8f, "the retreat");
		// The player walks off on heading 180 and then heading 90. The enemy must then get back
		// within 1.5 units of where it stood after rising.
		Play.Walk(180, 14);
		Play.Walk(90, 10);
		Play.Until(() => Vector3.Distance(t.position, home) < 1.5f, 30, "the way home");
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void KingRevivesAKnockedDownMinionInFrontOfHim()
	{
		Play.New();
		Driver.Frame();
		var caster = Play.Master<EnemiesCaster>();
		Object.Instantiate(caster.GetEnemy(7), new Vector3(30, -0.65f, 30), Quaternion.identity);
		Driver.Frame();
		// The king is spawned with identity rotation, so a minion placed 3 units further along z
		// stands in front of him.
		var minion = (GameObject)Object.Instantiate(caster.GetEnemy(8), new Vector3(30, -0.65f, 33), Quaternion.identity);
		var motor = minion.GetComponent<EnemyMotor>();
		Play.Until(() => motor.IsActive(), 3, "the minion's rise");
		minion.SendMessage("HeadSensorHit");
		Play.Until(() => motor.IsKnockDown() == 2, 3, "the knock-down");
		Play.Until(() => motor.IsKnockDown() == 0, 20, "the revival");
		Assert.True(GameObject.Find("EncourageEffect(Clone)"));
		Play.Until(() => motor.IsActive(), 3, "the minion's second rise");
		int steps = StepsIn(3);
		minion.SendMessage("HeadSensorHit");
		Play.Until(() => motor.IsKnockDown() == 2, 3, "the second knock-down");
		// The second revival must come within 0.1 s of the knock-down. Afterwards, the minion's
		// step count over 3 s must stay within 3 of its count before it was revived.
		Play.Until(() => motor.IsKnockDown() == 0, 0.1f, "the quick revival");
		Play.Until(() => motor.IsActive(), 3, "the minion's third rise");
		Assert.InRange(StepsIn(3), steps - 3, steps + 3);
		Assert.Equal(0, Driver.Exceptions);
	}
}
