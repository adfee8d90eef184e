using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Builds what the game's scene and prefab files would hold: the objects, the prefabs and their
/// field values, the input axes, and blank named placeholders for the art and sounds.
/// </summary>
public static class World
{
	public static readonly Vector3 PlayerStart = new Vector3(0, 0.5f, -2.5f);
	public static readonly Vector3 MasterCubePlace = new Vector3(0, 0.5f, -32);
	/// <summary>
	/// Side of the square field grid: 10 gives the 100 tiles built near the end of Build, and the
	/// same 100 is handed to WeatherMaster as its controller count.
	/// </summary>
	public const int FieldTiles = 10;
	public const string GobkingName = "GobkingPrefab";

	/// <summary>Builds the world; the preferences are kept in the file at prefsPath.</summary>
	public static void Build(string prefsPath)
	{
		// NewScene also sets the loading flag, and while it is set Driver.Awake returns at once,
		// so every component below gets its fields before any Awake runs at EndLoad.
		Driver.NewScene(prefsPath);
		// An axis is stored as {positive key, negative key}; a button is stored as {key, null}.
		Driver.MapAxis("GoForward", "up", "down");
		Driver.MapAxis("TurnRight", "right", "left");
		Driver.MapButton("Jump", "space");
		Driver.MapButton("Void", "v");
		Driver.MapButton("FootCamera", "f");

		// The effect prefab is made first so the menu controller below can hold a reference to it.
		GameObject angelEffect = Effect("AngelEffect");
		GameObject angel = Prefab("AngelPrefab");
		Add<GameMenuController>(angel, m =>
		{
			m.itsAngelEffect = angelEffect;
			m.itsMenuStyle = Style("Menu"); m.itsPaleStyle = Style("Pale"); m.itsHelpStyle = Style("Help"); m.itsButtonStyle = Style("Button");
			m.itsHelpText = new[] { Text("help1"), Text("help2"), Text("help3") };
			m.itsFwdSound = new AudioClip("MenuForward"); m.itsBwdSound = new AudioClip("MenuBackward"); m.itsSoundVolume = 1;
		});
		Add<AngelMotor>(angel, m => { m.itsInSoundClip = new AudioClip("AngelIn"); m.itsInSoundVolume = 1; m.itsOutSoundClip = new AudioClip("AngelOut"); m.itsOutSoundVolume = 1; });
		angel.AddComponent<AudioSource>();
		angel.AddComponent<ScreenManagerGui>();
		Child(angel, "AngelLight", new Vector3(0, 0.2f, 0)).AddComponent<MeshRenderer>();
		GameObject sensor = Child(angel, "AngelSensor", new Vector3(0, 0.6f, 0));
		sensor.AddComponent<AngelOverheadSensor>();
		Add<SphereCollider>(sensor, c => { c.isTrigger = true; c.radius = 0.2f; });
		GameObject halo = Child(angel, "AngelHalo", new Vector3(0, 0.45f, 0));
		halo.AddComponent<AngelHaloController>();
		Add<ParticleEmitter>(halo, e => { e.minEmission = 5; e.maxEmission = 10; });
		// MakePrefab takes out only the children present when it is called, so AngelLight,
		// AngelSensor and AngelHalo must all be attached before this line.
		Driver.MakePrefab(angel);

		GameObject timer = Prefab("GameTimer");
		Add<GameTimerAction>(timer, t => { t.itsTitleStyle = Style("Title"); t.itsTimerStyle = Style("Timer"); });
		timer.AddComponent<ScreenManagerGui>();
		Driver.MakePrefab(timer);

		GameObject downEffect = Effect("DownEffect"), encourage = Effect("EncourageEffect");
		// Both arrays have nine slots, one per kind; winter[7] stays null because the loop skips
		// the king.
		GameObject[] enemies = new GameObject[9], winter = new GameObject[9];
		// kinds, behaviours and speeds are parallel arrays indexed together: for i = 4 the loop
		// makes "DemonPrefab" with art "Demon", DemonBehaviour and speed 3, plus "DemonWtPrefab"
		// with art "DemonWt".
		string[] kinds = { "Goblin", "Hoblin", "Albilin", "Baron", "Demon", "Ghost", "Skeleton", "Gobking", "Gobzombi" };
		Type[] behaviours = { typeof(GoblinBehaviour), typeof(HoblinBehaviour), typeof(AlbilinBehaviour), typeof(BaronBehaviour), typeof(DemonBehaviour), typeof(GhostBehaviour), typeof(SkeletonBehaviour), typeof(GobkingBehaviour), typeof(GobzombiBehaviour) };
		float[] speeds = { 2, 2.2f, 2.5f, 2.5f, 3, 2.5f, 2.5f, 2, 1.8f };
		for (int i = 0; i < kinds.Length; i++)
		{
			enemies[i] = Enemy(kinds[i] + "Prefab", kinds[i], behaviours[i], speeds[i], downEffect, encourage);
			// The king has no winter variant: the minions find him by his prefab's name.
			if (i != 7) winter[i] = Enemy(kinds[i] + "WtPrefab", kinds[i] + "Wt", behaviours[i], speeds[i], downEffect, encourage);
		}

		// One int array per game sequence, and its values lie in 0..8, the same range as the nine
		// enemy kinds; for example {4, 5, 7, 8} goes to GameSequence5.
		int[][] waves = { new[] { 0, 0 }, new[] { 0, 1 }, new[] { 1, 2 }, new[] { 2, 3 }, new[] { 3, 4, 5, 6, 0 }, new[] { 4, 5, 7, 8 }, new[] { 6, 5 } };
		string[] titles = { "Level-0 入門", "Level-1 練習", "Level-2 簡単", "Level-3 困難", "Level-4", "Level-5", "Level-6" };
		Type[] sequences = { typeof(GameSequence0), typeof(GameSequence1), typeof(GameSequence2), typeof(GameSequence3), typeof(GameSequence4), typeof(GameSequence5), typeof(GameSequence6) };
		var waveObjects = new GameObject[7];
		// The bound 7 must match the lengths of waves, titles and sequences, which all have seven
		// entries.
		for (int i = 0; i < 7; i++)
		{
			waveObjects[i] = Sequence("GameSequence" + i, titles[i]);
			// GetField(string) finds only a public field, so each GameSequence0..6 type must
			// declare a public itsEnemiesIndex that accepts an int[], or GetField gives null and
			// SetValue throws, ending Build.
			sequences[i].GetField("itsEnemiesIndex").SetValue(waveObjects[i].AddComponent(sequences[i]), waves[i]);
			// The component has to be on the object before MakePrefab, so the prefab carries it.
			Driver.MakePrefab(waveObjects[i]);
		}

		GameObject runner = Prefab("Runner");
		runner.tag = "Runner";
		Add<RunnerMotor>(runner, m => { m.itsMaxSpeed = 3.5f; m.itsMaxRotation = 90; });
		GameObject runnerEffect = Effect("RunnerEffect");
		Add<RunnerBehaviour>(runner, b => { b.itsOutLimit = 180; b.itsRunnerEffect = runnerEffect; b.itsMessageStyle = Style("Message"); });
		Add<HeadSensor>(runner, h => { h.itsHitSoundClip = new AudioClip("HeadHit"); h.itsHitSoundVolume = 1; });
		Add<SphereCollider>(runner, c => { c.isTrigger = true; c.center = new Vector3(0, 0.2f, 0); c.radius = 0.25f; });
		runner.AddComponent<MeshRenderer>();
		runner.AddComponent<ScreenManagerGui>();
		Driver.MakePrefab(runner);
		// Sequence does not call MakePrefab itself; the GameSequenceR component is added first and
		// the prefab is made after it.
		GameObject runnerGame = Sequence("GameSequenceR", "Level-R 鬼ごっこ");
		Add<GameSequenceR>(runnerGame, s => s.itsEnemies = new[] { runner });
		Driver.MakePrefab(runnerGame);

		GameObject snowflakes = Effect("Snowflakes");
		GameObject snowman = Prefab("Snowman");
		Add<SnowmanBehavior>(snowman, s => s.itsSnowflakes = snowflakes);
		snowman.AddComponent<MeshRenderer>();
		Driver.MakePrefab(snowman);

		GameObject stars1 = Effect("Stars1"), stars2 = Effect("Stars2");

		// MasterCube stays in the scene, since MakePrefab is never called on it, and its
		// components hold the prefabs made above.
		GameObject master = new GameObject("MasterCube");
		master.transform.position = MasterCubePlace;
		Add<GameWorldController>(master, w =>
		{
			w.itsMenuController = angel; w.itsGameSequence = waveObjects; w.itsGameSequenceR = runnerGame; w.itsGameTimer = timer;
			w.itsVersionText = Text("version"); w.itsVersionStyle = Style("Version"); w.itsEndStyle = Style("End"); w.itsMenuStyle = Style("Menu");
		});
		Add<GameScoreManager>(master, s =>
		{
			s.itsHeaderStyle = Style("Header"); s.itsTitleStyle = Style("Title"); s.itsScoreStyle = Style("Score");
			// Each Style call makes a new GUIStyle, so the second set has equal names but separate
			// instances.
			s.itsHeaderStyle2 = Style("Header"); s.itsTitleStyle2 = Style("Title"); s.itsScoreStyle2 = Style("Score");
		});
		Add<EnemiesCaster>(master, c => { c.itsEnemies = enemies; c.itsEnemiesWt = winter; });
		Add<EnemyLister>(master, l => { l.itsDummyFacePicture = new Texture("FaceUnknown"); l.itsDownFacePicture = new Texture("FaceDown"); l.itsMaxEnemys = 33; });
		// 10 × 10 = 100, one for each tile, because each tile gets a WeatherController in the loop
		// below.
		Add<WeatherMaster>(master, w => { w.itsMaxControllers = FieldTiles * FieldTiles; w.itsSnowman = snowman; });
		Add<ShadowEnableManager>(master, s => { s.itsShadowEnablePicture = Textures("ShadowOff", "ShadowOn"); s.itsBackStyle = Style("Back"); s.itsControlStyle = Style("Toggle"); });
		Add<SoundVolumeManager>(master, s =>
		{
			// Textures makes one Texture per name, in the order given, so index 0 is "Volume0".
			s.itsSoundVolumePicture = Textures("Volume0", "Volume1", "Volume2", "Volume3");
			s.itsBackStyle = Style("Back"); s.itsHzSliderBaseStyle = Style("Slider"); s.itsHzSliderThumbStyle = Style("Thumb");
		});
		Add<AudioSource>(master, a => a.clip = new AudioClip("GameClear"));
		Add<MeshRenderer>(master, r => r.material = new Material("MasterCube"));
		master.AddComponent<ScreenManagerGui>();

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = PlayerStart;
		// Characters rest at y 0.48, just under the 0.5 that the enemies' jump checks compare with.
		Add<CharacterController>(player, c => { c.center = new Vector3(0, 0.02f, 0); c.height = 1; c.radius = 0.3f; });
		Add<GamePlayerController>(player, p =>
		{
			p.itsStarsEffect1 = stars1; p.itsStarsEffect2 = stars2; p.itsMaxSpeed = 3; p.itsMaxJump = 5; p.itsMaxRotation = 90;
			p.itsMessageStyle = Style("Message"); p.itsInfoStyle = Style("Info"); p.itsDownStyle = Style("Down");
		});
		Add<PlayersEquipments>(player, e =>
		{
			e.itsProtectorLevelPicture = Textures("Protector0", "Protector1", "Protector2", "Protector3");
			e.itsBackStyle = Style("Back"); e.itsVrSliderBaseStyle = Style("Slider"); e.itsVrSliderThumbStyle = Style("Thumb");
		});
		Add<HeadSensor>(player, h => { h.itsHitSoundClip = new AudioClip("HeadHit"); h.itsHitSoundVolume = 1; });
		Add<SphereCollider>(player, c => { c.isTrigger = true; c.center = new Vector3(0, 0.4f, 0); c.radius = 0.2f; });
		Add<GamePlayerPositionDisplay>(player, d => d.itsDisplayStyle = Style("Display"));
		player.AddComponent<ScreenManagerGui>();
		// Adds the tagged foot box 0.45 below the centre, as every enemy also gets.
		Kicker(player);
		GameObject mainCamera = Child(player, "Main Camera", new Vector3(0, 0.4f, 0));
		// The stub's Camera.main returns the enabled camera on an object tagged "MainCamera", so
		// this tag is what makes this camera the main one.
		mainCamera.tag = "MainCamera";
		Add<Camera>(mainCamera, c => c.farClipPlane = 200);
		mainCamera.AddComponent<CameraKnocker>();
		mainCamera.AddComponent<ScreenManagerCamera>();
		GameObject footCamera = Child(player, "FootCamera", new Vector3(0, -0.45f, 0));
		// A camera looks along its local +z, and turning it 90° about x points that axis straight
		// down.
		footCamera.transform.localEulerAngles = new Vector3(90, 0, 0);
		// On the default 800×600 screen this rect covers x 600..760 (0.75·800 to 0.95·800) and y
		// 30..150 (0.05·600 to 0.25·600).
		Add<Camera>(footCamera, c => { c.rect = new Rect(0.75f, 0.05f, 0.2f, 0.2f); c.farClipPlane = 200; });
		Add<FootCameraController>(footCamera, f => { f.itsGloundHeight = 0.3f; f.itsFramePicture = new Texture("FootCameraFrame"); });
		footCamera.AddComponent<ScreenManagerCamera>();
		footCamera.AddComponent<ScreenManagerGui>();
		Add<AudioSource>(Child(footCamera, "FlyingAudioSource", Vector3.zero), a => a.clip = new AudioClip("Flying"));

		GameObject screenCamera = new GameObject("ScreenCamera");
		Add<Camera>(screenCamera, c => c.enabled = false);
		// The same 800×600 that the stub's Screen starts with after NewScene.
		Add<ScreenManager>(screenCamera, s => { s.itsStandardWidth = 800; s.itsStandardHeight = 600; });

		Material field = new Material("Field"), snow = new Material("FieldSnow");
		for (int i = 0; i < FieldTiles; i++)
			for (int j = 0; j < FieldTiles; j++)
			{
				GameObject tile = new GameObject("FieldTile");
				// Tile centres run from -45 (i = 0) to 45 (i = 9), 10 apart on both x and z, so
				// the grid is centred on the origin.
				tile.transform.position = new Vector3(i * 10 - 45, 0, j * 10 - 45);
				tile.AddComponent<MeshFilter>();
				tile.AddComponent<MeshCollider>();
				Add<MeshRenderer>(tile, r => r.material = field);
				// The value is 0..3, and it changes by 1 along j and by 3 along i, so tiles next
				// to each other never share one: i = 2, j = 3 gives 9 % 4 = 1.
				int turn = (i * 3 + j) % 4;
				Add<PlaneToSquare>(tile, p => { p.itsUvRect = new Rect(0, 0, 1, 1); p.itsUvDirection = turn; });
				// Each tile gets its own array, but the two Material instances in it are shared by
				// all the tiles.
				Add<WeatherController>(tile, w => w.itsMaterial = new[] { field, snow });
			}

		GameObject mountain = new GameObject("Mountain");
		mountain.transform.position = new Vector3(0, 0, 150);
		mountain.AddComponent<MountainController>();
		Child(mountain, "MountainSmoke", new Vector3(0, 30, 0)).AddComponent<ParticleEmitter>();
		// The eruption and fire emitters start with emit off; the smoke emitter above keeps its
		// default.
		Add<ParticleEmitter>(Child(mountain, "MountainEruption", new Vector3(0, 30, 0)), e => e.emit = false);
		Add<ParticleEmitter>(Child(mountain, "MountainFire", new Vector3(0, 30, 0)), e => e.emit = false);

		GameObject dog = new GameObject("Dog");
		// x 46.5 is just past the outermost tile centre at 45.
		dog.transform.position = new Vector3(46.5f, 0.3f, 0);
		Add<DogMotor>(dog, d => d.itsRunningSpeed = 6);
		dog.AddComponent<MeshRenderer>();

		GameObject chimera = new GameObject("Chimera");
		chimera.transform.position = new Vector3(0, 25, 160);
		Add<ChimeraMotor>(chimera, m => { m.itsMaxSpeed = 8; m.itsMaxRotation = 20; m.itsTurnDistance = 100; });
		chimera.AddComponent<ChimeraBehaviour>();
		Add<ParticleEmitter>(chimera, e => e.emit = false);
		Add<AudioSource>(chimera, a => a.clip = new AudioClip("ChimeraRoar"));

		// EndLoad clears the loading flag and sends Awake to each component of the objects still
		// in the scene; objects taken out by MakePrefab get none.
		Driver.EndLoad();
	}

	/// <summary>
	/// Builds one enemy prefab. name is the prefab's name, and art names both its material and its
	/// face texture ("Face" + art).
	/// </summary>
	private static GameObject Enemy(string name, string art, Type behaviour, float speed, GameObject downEffect, GameObject encourage)
	{
		GameObject enemy = Prefab(name);
		enemy.tag = "Enemy";
		Add<CharacterController>(enemy, c => { c.center = new Vector3(0, 0.02f, 0); c.height = 1; c.radius = 0.3f; });
		Add<EnemyMotor>(enemy, m => { m.itsDownEffect = downEffect; m.itsMaxSpeed = speed; m.itsMaxJump = 5; m.itsMaxRotation = 120; });
		Add<BillboardCharacterHandler>(enemy, b =>
		{
			b.itsMaterial = new Material(art); b.itsStepSound = new[] { new AudioClip("Step1"), new AudioClip("Step2") }; b.itsSoundVolume = 0.5f;
			b.itsPhaseInterval = 0.3f; b.itsPhaseSpread = 0.05f; b.itsBillboardSize = 1; b.itsBillboardScale = 1; b.itsOffsetY = 0; b.itsFrontWeight = 0.5f;
		});
		enemy.AddComponent<AudioSource>();
		Add<TargetViewer>(enemy, t => { t.itsViewAngle = 60; t.itsViewLimit = 10; });
		// AddComponent(Type) returns the script as a plain Component, so its fields can only be
		// set by reflection.
		Component ai = enemy.AddComponent(behaviour);
		// Each value is a float (3f makes the tuple type float), and GetField(...)? skips any name
		// the behaviour type does not declare; a declared field of a type that cannot take a float
		// would make SetValue throw.
		foreach (var value in new[] { ("itsJumpDistance", 3f), ("itsJumpAngle", 15f), ("itsSearchLimit", 3f), ("itsEncourageDistance", 6f), ("itsEncourageAngle", 60f), ("itsEncourageInterval", 2f) })
			behaviour.GetField(value.Item1)?.SetValue(ai, value.Item2);
		behaviour.GetField("itsEncourageEffect")?.SetValue(ai, encourage);
		Add<HeadSensor>(enemy, h => { h.itsHitSoundClip = new AudioClip("HeadHit"); h.itsHitSoundVolume = 1; });
		Add<SphereCollider>(enemy, c => { c.isTrigger = true; c.center = new Vector3(0, 0.4f, 0); c.radius = 0.2f; });
		Add<EnemyListerProbe>(enemy, p => p.itsFacePicture = new Texture("Face" + art));
		Kicker(enemy);
		GameObject shadow = Child(enemy, "Shadow", Vector3.zero);
		shadow.AddComponent<Projector>();
		Add<ShadowProjectorController>(shadow, s => s.itsViewRange = 30);
		// Kicker and Shadow are attached above, so MakePrefab takes them out of the scene together
		// with the enemy.
		Driver.MakePrefab(enemy);
		return enemy;
	}

	/// <summary>
	/// Gives a sequence object its title and style only; the caller adds the sequence script and
	/// calls MakePrefab.
	/// </summary>
	private static GameObject Sequence(string name, string title)
	{
		GameObject wave = Prefab(name);
		Add<GameSequenceTitle>(wave, t => { t.itsTitleText = title; t.itsTitleStyle = Style("Title"); });
		wave.AddComponent<ScreenManagerGui>();
		return wave;
	}

	/// <summary>
	/// Given the owners' controller (centre y 0.02, height 1, so its bottom is at -0.48), this box
	/// of height 0.1 at -0.45 spans -0.5..-0.4 and reaches just below the feet.
	/// </summary>
	private static void Kicker(GameObject owner)
	{
		GameObject kicker = Child(owner, "Kicker", new Vector3(0, -0.45f, 0));
		kicker.tag = "Kicker";
		Add<BoxCollider>(kicker, c => c.size = new Vector3(0.3f, 0.1f, 0.3f));
	}

	/// <summary>
	/// Only creates the GameObject; it stays in the scene until Driver.MakePrefab is called on it.
	/// </summary>
	private static GameObject Prefab(string name) { return new GameObject(name); }

	private static GameObject Effect(string name)
	{
		GameObject effect = Prefab(name);
		effect.AddComponent<ParticleEmitter>();
		Driver.MakePrefab(effect);
		return effect;
	}

	private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		// Set after parenting so the position counts from the parent; the identity rotation makes
		// the child face the way its parent faces.
		child.transform.localPosition = localPosition;
		child.transform.localRotation = Quaternion.identity;
		return child;
	}

	/// <summary>
	/// The setter runs right after AddComponent, so the values are in place before EndLoad sends
	/// Awake.
	/// </summary>
	private static T Add<T>(GameObject go, Action<T> set) where T : Component
	{
		T c = go.AddComponent<T>();
		set(c);
		return c;
	}

	private static GUIStyle Style(string name) { return new GUIStyle { name = name }; }

	private static Texture[] Textures(params string[] names) { return Array.ConvertAll(names, n => new Texture(n)); }

	/// <summary>
	/// Reads Texts/&lt;name&gt;.txt under the application base directory with trailing whitespace
	/// trimmed; a missing file makes ReadAllText throw, and Build stops there.
	/// </summary>
	private static TextAsset Text(string name)
	{
		return new TextAsset(name, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Texts", name + ".txt")).TrimEnd());
	}
}
