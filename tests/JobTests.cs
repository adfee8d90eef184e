/*
 * Every test drives the game end to end. Driver feeds keys, typed text, hovers and clicks and runs
 * frames. Play.Until waits for a condition within a limit, naming what it waited for. Play.Shows
 * and Driver.LastScreen check what is on screen. Play.New returns a prefs string, and passing it
 * back through Play.New(prefs: ...) restarts with the same saved values, so settings can be
 * checked across runs. Every test ends by requiring Driver.Exceptions to be 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, played through the example's world with keys, text and clicks.</summary>
public class JobTests
{
	/// <summary>
	/// Relies on the bool conversion of the object GameObject.Find returns, so a failed lookup
	/// counts as gone.
	/// </summary>
	private static bool Gone(string name) { return !GameObject.Find(name); }

	[Fact]
	public void Start()
	{
		Play.New();
		Driver.Wait(1);
		Assert.True(Play.Shows("Ver. 1.0"));
		Assert.True(Play.Shows("ようこそ"));
		// GetInt with a default of -1 tells a missing key from a stored 0, so these checks prove
		// the first run wrote ClearLevel and each failure count.
		Assert.Equal(0, PlayerPrefs.GetInt("ClearLevel", -1));
		for (int i = 0; i < 7; i++)
		{
			Assert.Equal(10000, PlayerPrefs.GetFloat("HighScoreL" + i));
			Assert.Equal(0, PlayerPrefs.GetInt("FailedGameL" + i, -1));
		}
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("SoundVolumeLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("CharacterShadowEnable"));
		Assert.Equal(0, PlayerPrefs.GetInt("FootCameraEnable", -1));
		Assert.Equal(2, PlayerPrefs.GetInt("BonusStageRevision"));
		// A hold of up for only 0.1 is already enough to take the welcome text away.
		Driver.Hold(0.1f, "up");
		Assert.False(Play.Shows("ようこそ"));
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void Move()
	{
		Play.New();
		Driver.Wait(1);
		Driver.Hold(1, "up");
		// The shown distance from the origin on the ground plane, at one decimal, must appear
		// followed by " / 0.480".
		Assert.InRange(Play.Player.position.z, 0.3f, 0.7f);
		Assert.True(Play.Shows(new Vector2(Play.Player.position.x, Play.Player.position.z).magnitude.ToString("F1") + " / 0.480"));
		Driver.Hold(1, "right");
		// Holding right for 1 must leave the player's yaw between 85 and 95 degrees.
		Assert.InRange(Play.Player.eulerAngles.y, 85, 95);
		Vector3 before = Play.Player.position;
		Driver.Hold(0.06f, "space");
		Driver.Wait(0.3f);
		Assert.True(Play.Player.position.y > 1);
		Play.Land();
		// A jump without up rises above 1 after 0.3 and, once landed, must be within 0.1 of where
		// it started.
		Assert.True(Vector3.Distance(before, Play.Player.position) < 0.1f);
		before = Play.Player.position;
		Driver.Hold(0.06f, "up", "space");
		Play.Land();
		// With up held, the same jump carries the player 4 to 5 along x, the direction faced after
		// the right turn.
		Assert.InRange(Play.Player.position.x - before.x, 4, 5);
		before = Play.Player.position;
		Driver.Hold(0.5f, "up", "v");
		// Up together with v must leave the player within 0.05 of where it was.
		Assert.True(Vector3.Distance(before, Play.Player.position) < 0.05f);
		Driver.Hold(14.5f, "up");
		// 14.5 of walking reaches x 47 to 50, and a running jump from there must drop below 0
		// within 3.
		Assert.InRange(Play.Player.position.x, 47, 50);
		Driver.Hold(0.06f, "up", "space");
		Play.Until(() => Play.Player.position.y < 0, 3, "the fall off the edge");
		Play.New();
		Driver.Wait(1);
		// From a fresh start, Play.Walk(90, 18) must likewise end below 0.
		Play.Walk(90, 18);
		Play.Until(() => Play.Player.position.y < 0, 3, "the walk off the edge");
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void AngelMenu()
	{
		Play.New();
		Play.OpenMenu();
		Assert.Contains("AngelIn", Driver.Sounds);
		(string button, string shows)[] steps =
		{
			("何をするのですか", "小鬼はジャンプして頭を蹴れば倒せるから。"), ("わかりました", "ちょっと遊んで行くかい？"),
			("詳しい事を知りたいです", "操作方法（1/3）"), ("次へ", "遊び方（2/3）"), ("最後へ", "設定と記録（3/3）"),
			("前へ", "遊び方（2/3）"), ("最初へ", "操作方法（1/3）"), ("戻る", "ちょっと遊んで行くかい？"),
			("はい", "レベルを選んでね。"), ("戻る", "ちょっと遊んで行くかい？"),
			("帰ります", "本当に帰るのかい？"), ("いいえ", "ちょっと遊んで行くかい？"), ("帰ります", "本当に帰るのかい？"),
		};
		// Each step clicks the named item, runs one frame and expects the given text. The sequence
		// goes through the three help pages, the level page and the quit question, and ends on the
		// quit question so that the yes below quits.
		foreach (var step in steps)
		{
			Play.Click(Play.Item(step.button));
			Driver.Frame();
			Assert.True(Play.Shows(step.shows), step.button + " should show " + step.shows);
		}
		Assert.Contains("MenuForward", Driver.Sounds);
		Assert.Contains("MenuBackward", Driver.Sounds);
		// Yes on the quit question must set Driver.HasQuit within a wait of 3.
		Play.Click(Play.Item("はい"));
		Driver.Wait(3);
		Assert.True(Driver.HasQuit);
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void DigitKeys()
	{
		Play.New();
		// ClearLevel is set to 1 before the menu opens; under it, key 3 leaves the menu text in
		// place, while key 2 starts level 2 and removes it.
		PlayerPrefs.SetInt("ClearLevel", 1);
		Play.OpenMenu();
		Driver.Press("3");
		Driver.Wait(0.5f);
		Assert.True(Play.Shows("ちょっと遊んで行くかい？"));
		Driver.Press("2");
		Play.Until(() => Play.Shows("Level-2 簡単"), 3, "level 2");
		Assert.False(Play.Shows("ちょっと遊んで行くかい？"));
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void LevelGames()
	{
		Play.New();
		Play.OpenMenu();
		Play.Click(Play.Item("はい"));
		Driver.Frame();
		Play.Click(Play.Item("Level-1 練習"));
		Play.Until(() => Play.Shows("経過時間："), 3, "the timer");
		Assert.True(Play.Shows("Level-1 練習"));
		// Play.StompAll(120) must leave at least one KnockDown marker before the win text appears
		// within 10.
		Play.StompAll(120);
		Assert.True(GameObject.Find("KnockDown"));
		Play.Until(() => Play.Shows("勝利！"), 10, "the win");
		Driver.Wait(1);
		// The win stores a level-1 best between 1 and 200 and sets ClearLevel to 1.
		Assert.InRange(PlayerPrefs.GetFloat("HighScoreL1"), 1, 200);
		Assert.Equal(1, PlayerPrefs.GetInt("ClearLevel"));
		Play.MenuBack("the menu to come back");
		// Back at the menu no Enemy-tagged object or marker is left, and the player stands 2.15 to
		// 2.85 from the origin.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.True(Gone("KnockDown"));
		Assert.InRange(Play.Player.position.magnitude, 2.15f, 2.85f);
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void Defeat()
	{
		Play.New();
		PlayerPrefs.SetInt("ClearLevel", 1);
		Play.StartLevel("0");
		// Play.AwaitKick(60, ...) waits for the defeat text, and the failure text must follow
		// within 5.
		Play.AwaitKick(60, () => Play.Shows("やられた！"));
		Play.Until(() => Play.Shows("失敗"), 5, "the failure");
		Assert.Equal(1, PlayerPrefs.GetInt("FailedGameL0"));
		Play.MenuBack("the drive home");
		// After the drive home the player's height is 0.4 to 0.52 and its distance from the origin
		// is the same 2.15 to 2.85 as after a win.
		Assert.InRange(Play.Player.position.y, 0.4f, 0.52f);
		Assert.InRange(Play.Player.position.magnitude, 2.15f, 2.85f);
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void RunnerGame()
	{
		Play.New();
		PlayerPrefs.SetInt("ClearLevel", 1);
		Play.OpenMenu();
		Driver.Hold(0.5f, "up");
		Driver.Hold(0.06f, "space");
		Play.Until(() => Play.Shows("おや、僕と遊びたいのかい。"), 5, "the runner's message");
		// Here StompAll is given the Runner-tagged objects, and the win text must follow within 3.
		Play.StompAll(120, () => GameObject.FindGameObjectsWithTag("Runner"));
		Play.Until(() => Play.Shows("勝利！"), 3, "the catch");
		Play.MenuBack("the menu to come back");
		Driver.Wait(1);
		// The second round holds up for 0.9 before the jump, then holds down for 1, and must reach
		// the time-up text within 200.
		Driver.Hold(0.9f, "up");
		Driver.Hold(0.06f, "space");
		Play.Until(() => Play.Shows("おや、僕と遊びたいのかい。"), 5, "the runner's message");
		Driver.Hold(1, "down");
		Play.Until(() => Play.Shows("残念でした。時間切れだよ。"), 200, "the time-up");
		Play.Until(() => !Play.Shows("勝利！") && GameObject.Find("AngelPrefab(Clone)"), 30, "the menu after the lost game");
		Assert.True(Gone("Runner(Clone)"));
		// Assert.Single with a value requires exactly one GameClear among the sounds, from the
		// first round only.
		Assert.Single(Driver.Sounds, "GameClear");
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void ScoreBoardAndReset()
	{
		Play.New();
		PlayerPrefs.SetFloat("HighScoreL0", 10000);
		PlayerPrefs.SetFloat("HighScoreL1", 42.5f);
		PlayerPrefs.SetFloat("HighScoreL2", 10000);
		PlayerPrefs.SetInt("ClearLevel", 2);
		Driver.Wait(1);
		Assert.True(Play.Shows("成績記録"));
		Assert.True(Play.Shows("42.5"));
		Assert.True(Play.Shows("Level-2"));
		Assert.True(Play.Shows("---"));
		// The board must show 42.5 for level 1, a Level-2 row and a --- entry, and no Level-3 row
		// while ClearLevel is 2.
		Assert.False(Play.Shows("Level-3"));
		Play.Walk(180, 7.6f);
		// Escape after Play.Walk(180, 7.6) brings up the reset question; answering no must keep
		// ClearLevel at 2.
		Driver.Press("escape");
		Driver.Wait(0.2f);
		Play.Click(Play.Item("◆ いいえ。"));
		Driver.Frame();
		Assert.False(Play.Shows("成績をクリアしますか？"));
		Assert.Equal(2, PlayerPrefs.GetInt("ClearLevel"));
		Driver.Press("escape");
		Driver.Wait(0.2f);
		Assert.True(Play.Shows("成績をクリアしますか？"));
		Play.Click(Play.Item("◆ はい。"));
		Driver.Frame();
		// Yes resets ClearLevel to 0, puts level 1's best back to 10000 and hides the board.
		Assert.Equal(0, PlayerPrefs.GetInt("ClearLevel"));
		Assert.Equal(10000, PlayerPrefs.GetFloat("HighScoreL1"));
		Assert.False(Play.Shows("成績記録"));
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void DriveHome()
	{
		Play.New();
		Driver.Wait(1);
		Play.Walk(90, 3);
		Driver.Press("home");
		Play.Until(() => Play.Shows("自動運転中です。"), 1, "the auto-drive");
		// The home key starts the auto-drive, whose message must show within 1 and clear within
		// 20.
		Play.Until(() => !Play.Shows("自動運転中です。"), 20, "the arrival");
		Vector3 centre = Play.Player.InverseTransformPoint(Vector3.zero);
		// The origin, taken into the player's local frame, must lie 2.4 to 2.6 away on the ground
		// plane. Atan2(x, z) is its angle off local forward (z), so a value within 1 degree means
		// the player faces the centre.
		Assert.InRange(new Vector2(centre.x, centre.z).magnitude, 2.4f, 2.6f);
		Assert.InRange(Mathf.Abs(Mathf.Atan2(centre.x, centre.z) * Mathf.Rad2Deg), 0, 1);
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void EnemyRoster()
	{
		Play.New();
		Play.StartLevel("0");
		Play.Until(() => Play.Shows("FaceGoblin"), 10, "a face");
		Play.StompAll(60);
		Driver.Wait(0.2f);
		Assert.True(Play.Shows("FaceDown"));
		Play.MenuBack("the menu to come back");
		// Once back at the menu, no shown item's text may start with Face.
		Assert.DoesNotContain(Driver.LastScreen, i => i.text.StartsWith("Face"));
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void Settings()
	{
		string prefs = Play.New();
		PlayerPrefs.SetInt("ClearLevel", 2);
		Driver.Wait(1);
		Assert.True(Play.Shows("Protector0"));
		Driver.Hover(789, 60);
		// Clicks land at fixed screen points beside the rows hovered at y 60, 36 and 12. The first
		// turns Protector0 into Protector3, the toggle at 36 shows ShadowOff, and the click at
		// (713, 12) gives a volume of 0.1, shown as Volume0.
		Driver.Click(766, 54);
		Driver.Frame();
		Assert.True(Play.Shows("Protector3"));
		Driver.Hover(789, 36);
		Driver.Frame();
		Play.Click(Driver.LastScreen.First(i => i.kind == "toggle"));
		Driver.Frame();
		Assert.True(Play.Shows("ShadowOff"));
		var enemy = (GameObject)Object.Instantiate(Play.Master<EnemiesCaster>().GetEnemy(0), new Vector3(0, 0.6f, 4), Quaternion.identity);
		Driver.Wait(0.2f);
		// An enemy made after shadows were turned off gets its Shadow projector disabled.
		Assert.False(enemy.transform.Find("Shadow").GetComponent<Projector>().enabled);
		Driver.Hover(789, 12);
		Driver.Click(713, 12);
		Driver.Frame();
		Assert.Equal(0.1f, AudioListener.volume, 3);
		Assert.True(Play.Shows("Volume0"));

		// Restarting with the saved prefs must bring back all three labels and the 0.1 volume.
		Play.New(prefs: prefs);
		Driver.Wait(0.5f);
		Assert.True(Play.Shows("Protector3"));
		Assert.True(Play.Shows("ShadowOff"));
		Assert.True(Play.Shows("Volume0"));
		Assert.Equal(0.1f, AudioListener.volume, 3);
		Driver.Hover(789, 36);
		Driver.Frame();
		Play.Click(Driver.LastScreen.First(i => i.kind == "toggle"));
		enemy = (GameObject)Object.Instantiate(Play.Master<EnemiesCaster>().GetEnemy(0), new Vector3(0, 0.6f, 4), Quaternion.identity);
		Driver.Wait(0.2f);
		// Toggling shadows back on makes the next enemy's projector enabled.
		Assert.True(enemy.transform.Find("Shadow").GetComponent<Projector>().enabled);
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void FootCamera()
	{
		string prefs = Play.New();
		Play.OpenMenu();
		Driver.Press("f");
		Assert.Contains("Flying", Driver.Sounds);
		Assert.False(Play.Shows("FootCameraFrame"));
		Driver.Hold(0.06f, "space");
		Driver.Wait(0.3f);
		Assert.True(Play.Shows("FootCameraFrame"));
		Play.Until(() => Play.Player.position.y < 0.5f, 2, "the landing");
		Driver.Frame();
		// The foot-camera frame is absent before the jump, shown 0.3 after it, and gone once the
		// player is below 0.5.
		Assert.False(Play.Shows("FootCameraFrame"));
		Play.Click(Play.Item("帰ります"));
		Driver.Frame();
		Play.Click(Play.Item("はい"));
		Driver.Wait(3);

		// After quitting, the restart with the same prefs shows the frame on a jump without
		// pressing f, so that choice is kept.
		Play.New(prefs: prefs);
		Driver.Wait(1);
		Driver.Hold(0.06f, "space");
		Driver.Wait(0.3f);
		Assert.True(Play.Shows("FootCameraFrame"));
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void Weather()
	{
		Play.New();
		Driver.Wait(0.5f);
		Renderer tile = GameObject.Find("FieldTile").GetComponent<Renderer>();
		// The starting weather is read from the tile material, so the checks below hold whichever
		// weather the run begins with; typing YUKI switches it.
		bool snowing = tile.material.name == "FieldSnow";
		Driver.Type("YUKI");
		Driver.Frame();
		Assert.Equal(snowing ? "Field" : "FieldSnow", tile.material.name);
		// If it was snowing, YUKI gives Field, no snowmen and GoblinPrefab; otherwise it gives
		// FieldSnow, 4 snowmen and GoblinWtPrefab.
		Assert.Equal(snowing ? 0 : 4, Driver.Roots.Count(g => g.name == "Snowman(Clone)"));
		Assert.Equal(snowing ? "GoblinPrefab" : "GoblinWtPrefab", Play.Master<EnemiesCaster>().GetEnemy(0).name);
		// A second YUKI brings snow back when the run began with snow, so from here it snows
		// either way.
		if (snowing) Driver.Type("YUKI");
		Play.Walk(180, 13);
		Assert.Equal(3, Driver.Roots.Count(g => g.name == "Snowman(Clone)"));
		Assert.True(GameObject.Find("Snowflakes(Clone)"));
		Driver.Type("YUKI");
		Driver.Frame();
		Assert.Equal("Field", tile.material.name);
		// A last YUKI ends the snow and removes every snowman.
		Assert.Equal(0, Driver.Roots.Count(g => g.name == "Snowman(Clone)"));
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void ScreenSize()
	{
		Play.New();
		Driver.Wait(0.5f);
		Driver.Resize(1600, 600);
		Driver.Wait(0.2f);
		// At 1600 by 600 the viewport x of 0.25 and width of 0.5 give pixels 400 to 1200, an
		// 800-wide centred view.
		Assert.Equal(new Rect(0.25f, 0, 0.5f, 1), GameObject.Find("Main Camera").GetComponent<Camera>().rect);
		Assert.True(GameObject.Find("ScreenCamera").GetComponent<Camera>().enabled);
		// The version label moves from 10 to 410, still 10 from the viewport's left edge at 400.
		Assert.Equal(410, Play.Item("Ver. 1.0").place.x, 2);
		Assert.Equal(1181, Play.Item("Volume").place.x, 2);
		Driver.Resize(800, 600);
		Driver.Wait(0.2f);
		Assert.Equal(new Rect(0, 0, 1, 1), GameObject.Find("Main Camera").GetComponent<Camera>().rect);
		Assert.Equal(10, Play.Item("Ver. 1.0").place.x, 2);
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void AroundTheField()
	{
		Play.New();
		Transform dog = GameObject.Find("Dog").transform, chimera = GameObject.Find("Chimera").transform;
		Vector3 chimeraStart = chimera.position;
		float minX = 0, maxX = 0, minZ = 0, maxZ = 0;
		// 70 × 50 = 3500 frames, over which the dog must pass beyond 46 on each side of both axes.
		for (int i = 0; i < 70 * 50; i++)
		{
			Driver.Frame();
			minX = Mathf.Min(minX, dog.position.x); maxX = Mathf.Max(maxX, dog.position.x);
			minZ = Mathf.Min(minZ, dog.position.z); maxZ = Mathf.Max(maxZ, dog.position.z);
		}
		Assert.True(minX < -46 && maxX > 46 && minZ < -46 && maxZ > 46, "the dog runs its square");
		Assert.True(Vector3.Distance(chimeraStart, chimera.position) > 50);
		Assert.Contains("ChimeraRoar", Driver.Sounds);
		Assert.Equal(30, GameObject.Find("AngelHalo").GetComponent<ParticleEmitter>().minEmission);
		Transform mountain = GameObject.Find("Mountain").transform;
		bool firstOfApril = System.DateTime.Now.Month == 4 && System.DateTime.Now.Day == 1;
		// Smoke emission must be off exactly when firstOfApril, taken from the system clock, is
		// true.
		Assert.Equal(!firstOfApril, mountain.Find("MountainSmoke").GetComponent<ParticleEmitter>().emit);
		// Waits until Time.time reaches 3601.2, however much time has already run; by then smoke
		// is off and eruption and fire both emit.
		Driver.Wait(3601.2f - Time.time);
		Assert.False(mountain.Find("MountainSmoke").GetComponent<ParticleEmitter>().emit);
		Assert.True(mountain.Find("MountainEruption").GetComponent<ParticleEmitter>().emit && mountain.Find("MountainFire").GetComponent<ParticleEmitter>().emit);
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void BillboardCharacters()
	{
		Play.New();
		Driver.Wait(0.5f);
		var enemy = (GameObject)Object.Instantiate(Play.Master<EnemiesCaster>().GetEnemy(3), new Vector3(0, -0.65f, 12), Quaternion.identity);
		Driver.Wait(2);
		Transform billboard = enemy.transform.Find("Billboard");
		Assert.True(billboard.GetComponent<Renderer>().enabled);
		// The billboard's yaw relative to the enemy is wrapped to 0–360 and rounded to quarter
		// turns: 180 gives 2, while 350 rounds to 4 and % 4 makes it 0. The first u must be facing
		// × 0.25.
		int facing = Mathf.RoundToInt(Mathf.Repeat(billboard.eulerAngles.y - enemy.transform.eulerAngles.y, 360) / 90) % 4;
		Mesh square = billboard.GetComponent<MeshFilter>().mesh;
		Vector2[] uv = square.uv;
		Assert.Equal(facing * 0.25f, uv[0].x, 3);
		Camera view = Camera.main;
		// The first normal, in world space, must point toward the camera.
		Assert.True(Vector3.Dot(billboard.rotation * square.normals[0], view.transform.position - billboard.position) > 0);
		float right0 = view.WorldToViewportPoint(billboard.TransformPoint(square.vertices[0])).x, right1 = view.WorldToViewportPoint(billboard.TransformPoint(square.vertices[1])).x;
		// The on-screen left-to-right order of the first two vertices must match the order of
		// their u values.
		Assert.Equal(uv[1].x > uv[0].x, right1 > right0);
		Assert.Contains(Driver.Sounds, s => s.StartsWith("Step"));
		Play.Walk(180, 0);
		Driver.Frame();
		// After Play.Walk(180, 0) and a frame, the billboard renderer must be off.
		Assert.False(billboard.GetComponent<Renderer>().enabled);
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void FieldTiles()
	{
		Play.New();
		Driver.Wait(0.5f);
		GameObject[] tiles = Driver.Roots.Where(g => g.name == "FieldTile").ToArray();
		Assert.Equal(100, tiles.Length);
		foreach (GameObject tile in tiles)
		{
			Mesh mesh = tile.GetComponent<MeshFilter>().mesh;
			// Each tile mesh spans 10 by 10 and is flat, and its collider holds the very same mesh
			// object.
			Assert.Equal(new Vector3(10, 0, 10), mesh.bounds.size);
			Assert.Same(mesh, tile.GetComponent<MeshCollider>().sharedMesh);
			int turn = tile.GetComponent<PlaneToSquare>().itsUvDirection;
			// itsUvDirection picks the vertex that holds uv (0, 1) through the table: turns 0, 1,
			// 2, 3 give vertices 0, 1, 3, 2, so turn 2 means vertex 3.
			Assert.Equal(new Vector2(0, 1), mesh.uv[new[] { 0, 1, 3, 2 }[turn]]);
		}
		// At this point the player is either grounded or still above 0.47.
		Assert.True(Play.Player.GetComponent<CharacterController>().isGrounded || Play.Player.position.y > 0.47f);
		Assert.Equal(0, Driver.Exceptions);
	}
}
