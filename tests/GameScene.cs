// GameScene: builds the Game scene's objects as the engine's scene file would (inspector fields set) and
// registers the prefabs that the Game scene loads from Resources. Shared by the tests of several jobs.
// Use (after Host.Reset(), and after setting the prefs the test needs, e.g. "Full Version"):
//   GameScene.Register();                      // scene "Game" (+ "ClearHack" back into Game) and the prefabs
//   GameScene.Register(s => s.GC.numWaves = new[] { 0, 2, 2, 2, 2, 2 });   // optional: change fields after each build
//   Host.LoadScene("Game");                    // GameScene.Current then holds the built objects (rebuilt on reload)
//   GameScene.ScreenPoint(worldPos)            // screen point whose shot ray (WeaponController.Rifle) passes worldPos
// Boss prefabs are not registered here: register them under "Bosses/" + GameScene.BossPrefabNames[stage-1].
// The pause menu prefab is not registered here either: its path is GameScene.PauseMenuPath.
// The openFeint object holds stubs/Leaderboard.cs, the stand-in for the outside leaderboard plugin.
using System;
using System.Reflection;
using UnityEngine;

public static class GameScene
{
	/// <summary>
	/// Build assigns this path to the pause menu's mainMenuPrefabPath, but RegisterPrefabs
	/// registers nothing under it, so a test that opens that menu registers the prefab itself.
	/// </summary>
	public const string PauseMenuPath = "ALL/GUI/PauseMenu";
	/// <summary>
	/// One constant serves as the buy menu prefab's object name, the suffix of its Resources path
	/// and GameController.buyMenuName, which keeps the three in step.
	/// </summary>
	public const string BuyMenuName = "BuyMenu";
	/// <summary>
	/// Build gives GameController a clone of this array, so a tweak that edits gc.bossPrefabNames
	/// leaves these names unchanged for later builds.
	/// </summary>
	public static readonly string[] BossPrefabNames = { "BossBearbershop", "BossBearzerker", "BossMarecraft", "BossColbear", "BossZombieland" };
	/// <summary>
	/// RegisterPrefabs registers each name under "Landscapes/", and Build hands LevelController a
	/// clone; the five entries line up with gc.numStages = 5.
	/// </summary>
	public static readonly string[] StagePrefabNames = { "LandscapeStage1", "LandscapeStage2", "LandscapeStage3", "LandscapeStage4", "LandscapeStage5" };
	/// <summary>
	/// EnemyLayer goes on every enemy's Body, Head and Legs collider and LevelLayer on each
	/// landscape's ground, so tests can build raycast layer masks from these two values.
	/// </summary>
	public const int EnemyLayer = 8, LevelLayer = 9;

	/// <summary>
	/// References to the components made by one Build call; every load of Game makes a new set, so
	/// references kept from an earlier load point at the old objects.
	/// </summary>
	public class Objects
	{
		public GameController GC;
		public LevelController Level;
		public AvatarController Avatar;
		public WeaponController WC;
		public AimWithRelativeTouch Aim;
		public WeaponAmmoDifficulty WDiff;
		public CameraController CameraController;
		public Fader Fader;
		public IntroTextScript IntroText;
		public DisplayNumKilled Kills;
		public PauseMenu Pause;
		public Leaderboard Leaderboard;
		public AudioController Audio;
		public MusicController Music;
		public Transform EnemyGroup;
		/// <summary>
		/// The same array object as Avatar.weaponScript, so a slot replaced later, as Laser does
		/// with slot 8, also shows here.
		/// </summary>
		public WeaponF[] Weapons;
	}

	/// <summary>
	/// Null until Game is first loaded, then replaced by the scene callback on every load, after
	/// Build and before the tweak.
	/// </summary>
	public static Objects Current;

	// Registers the Game scene (and ClearHack, which goes straight back into Game) and the Resources prefabs.
	public static void Register(Action<Objects> tweak = null)
	{
		// The screen size fixes the GUI layout below: the 128-pixel crosshair at (336, 176) is
		// centred at (400, 240), the middle of 800x480, and the switch button at (700, 380) fills
		// the top-right 100x100 corner.
		Host.SetScreen(800, 480);
		// The tweak runs after Build, so it sees every field Build set and can overwrite any of
		// them; because it is captured here, each load of Game applies it again.
		Host.RegisterScene("Game", () => { Current = Build(); if (tweak != null) tweak(Current); });
		// The ClearHack scene holds only one object, carrying GetBackIntoTheGameHack.
		Host.RegisterScene("ClearHack", () => { new GameObject("ClearHack").AddComponent(typeof(GetBackIntoTheGameHack)); });
		// The prefabs are built once here, at registration, not on each load of Game.
		RegisterPrefabs();
	}

	public static void RegisterPrefabs()
	{
		foreach (string name in StagePrefabNames)
			Host.RegisterResource("Landscapes/" + name, Landscape(name));
		// The giant flag gives this prefab health 1000 and a threefold scale; the two other zombie
		// prefabs keep EnemyController's defaults.
		Host.RegisterResource("Enemies/ZombieSurvival1", Enemy("ZombieSurvival1", false));
		Host.RegisterResource("Enemies/ZombieSurvival2", Enemy("ZombieSurvival2", false));
		Host.RegisterResource("Enemies/GiantZombieSurvival", Enemy("GiantZombieSurvival", true));
		Host.RegisterResource("ALL/GUI/" + BuyMenuName, BuyMenuPrefab());
		Host.RegisterResource("ALL/GUI/EndScreen", EndScreenPrefab());
		// The fade component shares its object with the GUITexture added just before it.
		GameObject fadeOut = Host.Prefab("FadeOut");
		fadeOut.AddComponent(typeof(GUITexture));
		Inspect(fadeOut.AddComponent(typeof(FadeFromBlackGUITextureAndDestroyGameObject)));
		Host.RegisterResource("ALL/GUI/FadeOut", fadeOut);
	}

	// The Game scene's objects.
	public static Objects Build()
	{
		var s = new Objects();

		// ---- audio
		GameObject audioGO = new GameObject("AudioController");
		audioGO.AddComponent(typeof(AudioSource));
		s.Audio = (AudioController)Inspect(audioGO.AddComponent(typeof(AudioController)));
		GameObject musicGO = new GameObject("MusicController");
		musicGO.tag = "MusicController";
		musicGO.AddComponent(typeof(AudioSource));
		s.Music = (MusicController)Inspect(musicGO.AddComponent(typeof(MusicController)));
		// Writes into the existing music array without allocating it, so that array must already
		// hold at least ten entries: slots 0 to 4 become "Music/Stage1" to "Music/Stage5" and
		// slots 5 to 9 "Music/Boss1" to "Music/Boss5"; for example, i = 7 gives "Music/Boss" + 3.
		for (int i = 0; i < 10; i++)
			s.Music.music[i] = i < 5 ? "Music/Stage" + (i + 1) : "Music/Boss" + (i - 4);

		// ---- camera, fader
		GameObject pivot = new GameObject("CameraPivot");
		pivot.transform.position = new Vector3(0, 5, 0);
		GameObject camGO = Child(pivot, "Main Camera", new Vector3(0, 0.9491446f, 24.02294f));
		// The MainCamera tag is what lets Camera.main find this camera, and ScreenPoint depends on
		// that.
		camGO.tag = "MainCamera";
		// A 180-degree yaw points the camera along negative z, towards the spawn points at z =
		// -80.
		camGO.transform.localEulerAngles = new Vector3(0, 180, 0);
		camGO.AddComponent(typeof(Camera));
		s.CameraController = (CameraController)Inspect(camGO.AddComponent(typeof(CameraController)));
		camGO.AddComponent(typeof(GUITexture));
		s.Fader = (Fader)Inspect(camGO.AddComponent(typeof(Fader)));

		// ---- GUI
		GameObject introGO = new GameObject("IntroText");
		introGO.AddComponent(typeof(GUIText));
		s.IntroText = (IntroTextScript)Inspect(introGO.AddComponent(typeof(IntroTextScript)));
		GameObject killsGO = new GameObject("NumKilled");
		killsGO.AddComponent(typeof(GUIText));
		s.Kills = (DisplayNumKilled)Inspect(killsGO.AddComponent(typeof(DisplayNumKilled)));
		GameObject redGO = new GameObject("RedFlash");
		GUITexture red = (GUITexture)redGO.AddComponent(typeof(GUITexture));
		// The red flash starts hidden; GameController gets it as redFlash.
		red.enabled = false;
		GameObject ofGO = new GameObject("OpenFeint");
		s.Leaderboard = (Leaderboard)ofGO.AddComponent(typeof(Leaderboard));
		GameObject crossGO = new GameObject("Crosshair");
		GUITexture cross = (GUITexture)crossGO.AddComponent(typeof(GUITexture));
		cross.pixelInset = new Rect(336, 176, 128, 128);
		GameObject ammoGO = new GameObject("AmmoDisplay");
		GUIText ammoText = (GUIText)ammoGO.AddComponent(typeof(GUIText));
		GameObject switchGO = new GameObject("WeaponSwitchButton");
		GUITexture switchTex = (GUITexture)switchGO.AddComponent(typeof(GUITexture));
		// The aim script's weaponSwapButtonRect below also spans x 700 to 800 with the same
		// 100x100 size.
		switchTex.pixelInset = new Rect(700, 380, 100, 100);
		GameObject scoreGO = new GameObject("Score");
		GUIText scoreText = (GUIText)scoreGO.AddComponent(typeof(GUIText));

		// ---- level: spawn points in front of the player (negative z), giant waypoints, enemy group
		GameObject levelGO = new GameObject("SCENE");
		s.Level = (LevelController)Inspect(levelGO.AddComponent(typeof(LevelController)));
		s.Level.spawnpoints = new Transform[5];
		for (int i = 0; i < 5; i++)
			s.Level.spawnpoints[i] = Child(levelGO, "SpawnPoint" + i, new Vector3(-20 + i * 10, 0, -80)).transform;
		s.Level.waypoints = new Transform[12];
		for (int i = 0; i < 12; i++)
			s.Level.waypoints[i] = Child(levelGO, "Waypoint" + i, new Vector3(i < 6 ? -40 : 40, 0, -90 + (i % 6) * 15)).transform;
		s.Level.waypointRows = 4;
		// A clone, so edits by the level or a tweak never reach the static array.
		s.Level.stagePrefabNames = (string[])StagePrefabNames.Clone();
		s.EnemyGroup = new GameObject("Enemies").transform;

		// ---- weapons
		GameObject wcGO = new GameObject("WeaponController");
		wcGO.tag = "Weapon";
		s.WC = (WeaponController)Inspect(wcGO.AddComponent(typeof(WeaponController)));
		s.WC.ammoDisplay = ammoText;
		s.WC.weaponSwitchButton = switchGO;
		s.WC.switchIcon = new Texture2D[10];
		// The ammo tables have twelve slots while the timing tables below have ten, one per
		// WeaponF built later; slot 0 starts with 9999 rounds and restocks 0.
		s.WC.ammoAmount = new[] { 9999, 30, 10, 6, 3, 200, 20, 300, 100, 40, 0, 0 };
		s.WC.ammoClip = new[] { 99, 6, 1, 1, 1, 50, 1, 30, 100, 8, 0, 0 };
		s.WC.clipSize = new[] { 99, 6, 1, 1, 1, 50, 1, 30, 100, 8, 0, 0 };
		s.WC.ammoRestock = new[] { 0, 15, 5, 3, 1, 100, 10, 150, 50, 20, 25, 5 };
		s.WC.ammoMax = new[] { 9999, 60, 20, 12, 6, 400, 40, 600, 200, 80, 100, 10 };
		s.WC.shotDuration = new[] { 0.2f, 0.8f, 1f, 1f, 1f, 0.1f, 1f, 0.1f, 0.1f, 0.8f };
		s.WC.reloadTime = new[] { 0.5f, 1f, 1.5f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
		s.WC.primaryWeapon = 0;
		s.WC.secondaryWeapon = 1;
		s.WC.secondaryWeaponSoundNames = new string[18];
		// Inspect runs again because secondaryWeaponSoundNames was just allocated with 18 null
		// entries, which this call turns into empty strings.
		Inspect(s.WC);
		// Inspect only touches strings, so setting this reference after it makes no difference.
		s.WC.AudioController = s.Audio;
		GameObject wdGO = new GameObject("WeaponAmmoDifficulty");
		s.WDiff = (WeaponAmmoDifficulty)Inspect(wdGO.AddComponent(typeof(WeaponAmmoDifficulty)));
		// Easy and hard levels differ from the default only in amount and restock (slot 1 starts
		// with 45 on easy, 30 by default and 20 on hard); clip and max are clones of the
		// controller's arrays, so writing to a difficulty table never alters them.
		s.WDiff.WC = s.WC;
		s.WDiff.EasyAmmoAmount = new[] { 9999, 45, 15, 9, 5, 300, 30, 450, 150, 60, 0, 0 };
		s.WDiff.EasyAmmoClip = (int[])s.WC.ammoClip.Clone();
		s.WDiff.EasyAmmoRestock = new[] { 0, 20, 8, 4, 2, 150, 15, 200, 80, 30, 35, 8 };
		s.WDiff.EasyAmmoMax = (int[])s.WC.ammoMax.Clone();
		s.WDiff.HardAmmoAmount = new[] { 9999, 20, 6, 3, 2, 120, 12, 200, 60, 25, 0, 0 };
		s.WDiff.HardAmmoClip = (int[])s.WC.ammoClip.Clone();
		s.WDiff.HardAmmoRestock = new[] { 0, 10, 3, 2, 1, 60, 6, 100, 30, 12, 15, 3 };
		s.WDiff.HardAmmoMax = (int[])s.WC.ammoMax.Clone();

		// The aim script sits on the object tagged Weapon, where Options and DamageTaker look for it.
		s.Aim = (AimWithRelativeTouch)Inspect(wcGO.AddComponent(typeof(AimWithRelativeTouch)));
		s.Aim.crosshair = cross;
		s.Aim.WeaponController = s.WC;
		s.Aim.weaponSwapButtonRect = new Rect(700, 0, 100, 100);

		// ---- avatar with sandbags and weapons
		GameObject avatarRoot = new GameObject("Player");
		// The model holds the animation and, below, all ten weapon objects.
		GameObject oliver = Child(avatarRoot, "Oliver", Vector3.zero);
		oliver.AddComponent(typeof(Animation));
		s.Avatar = (AvatarController)Inspect(avatarRoot.AddComponent(typeof(AvatarController)));
		s.Avatar.avatar = oliver.transform;
		s.Avatar.cameraPivot = pivot.transform;
		s.Avatar.aim = s.Aim;
		s.Avatar.cameraAngleOffset = new[] { 0.1f, 0.1f, 0.1f, 0.1f, 0.1f };
		s.Avatar.healthLevels = new[] { 25, 50, 75, 100 };
		// Three sandbag models; level 3 (above healthLevels[3], e.g. while a restock tops health up) shows model 2.
		s.Avatar.sandbagLevels = new GameObject[4];
		for (int i = 0; i < 3; i++)
		{
			s.Avatar.sandbagLevels[i] = Child(avatarRoot, "Sandbags" + i, Vector3.zero);
			s.Avatar.sandbagLevels[i].AddComponent(typeof(Renderer));
		}
		s.Avatar.sandbagLevels[3] = s.Avatar.sandbagLevels[2];
		GameObject sandbagColGO = Child(avatarRoot, "SandbagCollider", Vector3.zero);
		// A trigger sphere of radius 17 centred on the player root.
		s.Avatar.sandbagCollider = (SphereCollider)sandbagColGO.AddComponent(typeof(SphereCollider));
		s.Avatar.sandbagCollider.radius = 17;
		s.Avatar.sandbagCollider.isTrigger = true;
		// Only five weapon objects go into weapons (slots 0 to 4), while weaponScript holds all
		// ten scripts.
		s.Avatar.weapons = new GameObject[5];
		s.Avatar.weaponScript = new WeaponF[10];
		s.Weapons = s.Avatar.weaponScript;
		for (int i = 0; i < 10; i++)
		{
			GameObject w = Child(oliver, "Weapon" + i, Vector3.zero);
			w.AddComponent(typeof(Animation));
			w.AddComponent(typeof(Renderer));
			w.AddComponent(typeof(AudioSource));
			WeaponF wf = (WeaponF)Inspect(w.AddComponent(typeof(WeaponF)));
			wf.avatar = oliver;
			wf.avatarScript = s.Avatar;
			wf.WeaponController = s.WC;
			// weaponID equals the slot index; Laser keeps that rule by using 8 for slot 8.
			wf.weaponID = i;
			// The standard weapon needs no charging and is ready from the start.
			if (i == 0) { wf.weaponStartUpTime = 0; wf.weaponReadyForFiring = true; }
			s.Avatar.weaponScript[i] = wf;
			if (i < 5) s.Avatar.weapons[i] = w;
		}
		// The controller gets its avatar only after all ten weapon scripts exist.
		s.WC.avatar = s.Avatar;

		// ---- game controller
		GameObject gcGO = new GameObject("GameController");
		gcGO.tag = "Finish";
		DEBUG_Starter debug = (DEBUG_Starter)Inspect(gcGO.AddComponent(typeof(DEBUG_Starter)));
		debug.WeaponController = s.WC;
		// DEBUG_Starter, ScoreController and GameController all sit on the one object tagged
		// "Finish".
		ScoreController score = (ScoreController)Inspect(gcGO.AddComponent(typeof(ScoreController)));
		score.scoreText = scoreText;
		s.WC.score = score;
		// Inspect runs before the string arrays below are assigned, so those arrays are never
		// cleaned and must be written without null entries; the last movie name is therefore an
		// explicit empty string.
		s.GC = (GameController)Inspect(gcGO.AddComponent(typeof(GameController)));
		GameController gc = s.GC;
		gc.debug = debug;
		gc.Fader = s.Fader;
		gc.Level = s.Level;
		gc.Score = score;
		gc.Weapon = s.Aim;
		gc.WeaponController = s.WC;
		gc.WDiff = s.WDiff;
		gc.AudioController = s.Audio;
		gc.MusicController = s.Music;
		gc.CameraController = s.CameraController;
		gc.buyMenuName = BuyMenuName;
		gc.introText = s.IntroText;
		gc.avatar = s.Avatar;
		gc.killCounter = s.Kills;
		gc.redFlash = red;
		gc.openFeint = ofGO;
		gc.enemyGroup = s.EnemyGroup;
		// These enemy prefabs are made anew on each Build, unlike the zombie prefabs registered
		// once in RegisterPrefabs.
		gc.enemyPrefabs = new[] { Enemy("Bear", false), Enemy("BearB", false) };
		gc.enemyGiantPrefabs = new[] { Enemy("Giant", true) };
		gc.bossPrefabNames = (string[])BossPrefabNames.Clone();
		gc.numStages = 5;
		// Six entries with 0 in slot 0 and five waves in each of slots 1 to 5; the header's
		// example tweak replaces the whole array the same way.
		gc.numWaves = new[] { 0, 5, 5, 5, 5, 5 };
		gc.numWavesSurvival = 5;
		gc.cameraTurnFactor = new[] { 300, 300, 300, 300, 300 };
		gc.difficultyFactors = new[] { 0.7f, 1f, 1.3f };
		// Index 0 of the movies is not played in the game; index s follows stage s, 5 is the final movie.
		gc.movieNames = new[] { "cutScene01_FINAL.mp4", "cutScene02_FINAL.mp4", "cutScene03_FINAL.mp4", "cutScene04_FINAL.mp4", "cutScene05_FINAL.mp4", "cutScene06_FINAL.mp4", "" };
		// Index 0 introduces the slingshot (stage 1, wave 3); index s comes before the boss of stage s.
		gc.bossMovieNames = new[] { "huggable.mp4", "boss01.mp4", "boss02.mp4", "boss03.mp4", "boss04.mp4", "boss05.mp4" };
		gc.deathMovieNames = new[] { "end_loss.mp4", "BearberShop_loss.mp4", "Bearzerker_loss.mp4", "Marecraft_loss.mp4", "Colbear_loss.mp4", "Zombies_loss.mp4", "Colbear_loss2.mp4" };
		// The movie player prefab goes straight into the controller instead of being registered as
		// a resource.
		GameObject moviePlayer = Host.Prefab("MoviePlayer");
		Inspect(moviePlayer.AddComponent(typeof(MoviePlayer)));
		gc.moviePlayerPrefab = moviePlayer;
		gc.spawnRange = new[] { 2, 3, 4, 5, 5 };
		// Back-reference from the avatar to the controller, set once the controller is fully
		// wired.
		s.Avatar.GC = gc;

		// ---- pause menu
		GameObject pauseGO = new GameObject("PauseMenu");
		s.Pause = (PauseMenu)Inspect(pauseGO.AddComponent(typeof(PauseMenu)));
		s.Pause.GC = gc;
		s.Pause.mainMenuPrefabPath = PauseMenuPath;
		s.Pause.menuGroup = pauseGO;
		s.Pause.backDrop = Child(pauseGO, "BackDrop", Vector3.zero);
		s.Pause.backDrop.AddComponent(typeof(GUITexture));
		// The backdrop starts inactive while the menu object itself stays active.
		s.Pause.backDrop.active = false;
		gc.pauseMenu = s.Pause;
		return s;
	}

	// A landscape: the ground that enemies place their waypoints on (tag "Level", layer 9).
	static GameObject Landscape(string name)
	{
		GameObject land = Host.Prefab(name);
		// The ground is centred 0.5 below the origin with height 1, so its top face is at y = 0;
		// at 400x400 it spans x -200 to 200 and z -300 to 100, covering every spawn point and
		// waypoint.
		GameObject ground = Child(land, "Ground", new Vector3(0, -0.5f, -100));
		ground.tag = "Level";
		ground.layer = LevelLayer;
		ground.transform.localScale = new Vector3(400, 1, 400);
		ground.AddComponent(typeof(BoxCollider));
		return land;
	}

	// An enemy prefab: root tagged "Enemy" with EnemyController; body, head and legs colliders (layer 8) with
	// DamageTaker; one LOD level with the animations.
	public static GameObject Enemy(string name, bool giant)
	{
		// Inspect runs at the end, after all fields are set, so any string field still null on
		// EnemyController is emptied.
		GameObject root = Host.Prefab(name);
		root.tag = "Enemy";
		root.AddComponent(typeof(AudioSource));
		EnemyController ec = (EnemyController)root.AddComponent(typeof(EnemyController));
		GameObject lod = Child(root, "LOD0", Vector3.zero);
		lod.AddComponent(typeof(Renderer));
		Animation anim = (Animation)lod.AddComponent(typeof(Animation));
		anim.clip = new AnimationClip();
		// A default clip named "Walk" on the single LOD level.
		anim.clip.name = "Walk";
		ec.LODLevels = new[] { lod };
		ec.animDeath = new[] { "Death1", "Headshot", "Death2" };
		ec.animDeathGroundHitSoundWaitTime = new[] { 0.5f, 0.5f, 0.5f };
		ec.sounds = new AudioClip[8];
		ec.collisionItems = new GameObject[3];
		string[] parts = { "Body", "Head", "Legs" };
		// Body, head and legs are stacked at local heights 2, 4 and 0.8; for a giant the root's
		// scale of 3 puts the head 12 above the root. The head has radius 0.7 against 1 for the
		// others, and shotAmount 100 against 50.
		float[] heights = { 2, 4, 0.8f };
		for (int i = 0; i < 3; i++)
		{
			GameObject part = Child(root, parts[i], new Vector3(0, heights[i], 0));
			part.layer = EnemyLayer;
			SphereCollider col = (SphereCollider)part.AddComponent(typeof(SphereCollider));
			col.radius = i == 1 ? 0.7f : 1f;
			DamageTaker dt = (DamageTaker)part.AddComponent(typeof(DamageTaker));
			dt.myParent = ec;
			dt.head = i == 1;
			dt.shotAmount = i == 1 ? 100 : 50;
			ec.collisionItems[i] = part;
		}
		if (giant)
		{
			// Only giants set health here; other enemies keep EnemyController's default.
			ec.health = 1000;
			root.transform.localScale = new Vector3(3, 3, 3);
		}
		Inspect(ec);
		return root;
	}

	// The buy menu: restock scroller (left), secondary weapon scroller (right), Prev/Next buttons, three counters.
	static GameObject BuyMenuPrefab()
	{
		GameObject root = Host.Prefab(BuyMenuName);
		BuyMenu bm = (BuyMenu)root.AddComponent(typeof(BuyMenu));
		bm.MoM = (MoveOMatic)Inspect(root.AddComponent(typeof(MoveOMatic)));
		bm.bgPlate = (GUITexture)Child(root, "BgPlate", Vector3.zero).AddComponent(typeof(GUITexture));
		bm.textTop = (GUITexture)Child(root, "TextTop", Vector3.zero).AddComponent(typeof(GUITexture));
		bm.statsText = (GUIText)Child(root, "Stats", Vector3.zero).AddComponent(typeof(GUIText));
		bm.bgPlateNames = new string[21];
		bm.lcdNames = new string[24];
		for (int i = 0; i < bm.bgPlateNames.Length; i++) bm.bgPlateNames[i] = "Plate" + i;
		// Only these six of the 24 LCD slots get names; Inspect at the end turns the other 18
		// nulls into empty strings.
		foreach (int i in new[] { 1, 10, 12, 21, 22, 23 }) bm.lcdNames[i] = "LCD" + i;	// the grades
		// Each message is paired by index with the pref in the second array; Sandbags, the first
		// left item, is paired with an empty pref name.
		bm.leftScroller = Scroller(root, "LeftScroller", true,
			new[] { "Sandbags", "Crossbow", "Flamethrower", "Bearzooka", "Slingshot", "Swearaphone", "MG", "Blood", "Laser", "PotOGold" },
			new[] { "", "Weapon1Unlocked", "Weapon5Unlocked", "Weapon2Unlocked", "Weapon6Unlocked", "Weapon3Unlocked", "Weapon7Unlocked", "Weapon4Unlocked", "Weapon8Unlocked", "Weapon4Unlocked" });
		bm.rightScroller = Scroller(root, "RightScroller", false,
			new[] { "Crossbow", "Flamethrower", "Bearzooka", "Slingshot", "Swearaphone", "MG", "Laser", "PotOGold" },
			new[] { "Weapon1Unlocked", "Weapon5Unlocked", "Weapon2Unlocked", "Weapon6Unlocked", "Weapon3Unlocked", "Weapon7Unlocked", "Weapon8Unlocked", "Weapon4Unlocked" });
		GameObject buttons = Child(root, "NextPrev", Vector3.zero);
		ButtonProcessor bp = (ButtonProcessor)buttons.AddComponent(typeof(ButtonProcessor));
		// Prev spans x 255 to 347 and Next starts at 347, so the two buttons touch; Prev starts
		// grey and Next does not.
		bp.buttonArray = new[] { MenuButton(buttons, root, "Prev", new Rect(255, 0, 92, 52), true), MenuButton(buttons, root, "Next", new Rect(347, 0, 120, 52), false) };
		bm.nextPrevButtons = bp;
		bm.displays = new DisplayNumbers[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject d = Child(root, "Display" + i, Vector3.zero);
			d.AddComponent(typeof(GUIText));
			bm.displays[i] = (DisplayNumbers)d.AddComponent(typeof(DisplayNumbers));
		}
		Inspect(bm);
		return root;
	}

	/// <summary>
	/// Only the left scroller starts on. Items are spaced 0.15 apart from 0.5, so the left
	/// scroller's ten items end at 0.5 + 0.15*9 = 1.85 and the right's eight at 1.55.
	/// </summary>
	static BuyMenuScroller Scroller(GameObject menu, string name, bool left, string[] messages, string[] prefs)
	{
		GameObject go = Child(menu, name, new Vector3(0, 0.5f, 0));
		BuyMenuScroller sc = (BuyMenuScroller)go.AddComponent(typeof(BuyMenuScroller));
		sc.leftSide = left;
		sc.on = left;
		sc.itemCount = messages.Length;
		sc.sendMessages = messages;
		sc.checkAgainstPP = prefs;
		sc.itemGrey = new bool[messages.Length];
		sc.itemGreyCovers = new GameObject[messages.Length];
		for (int i = 0; i < messages.Length; i++)
			sc.itemGreyCovers[i] = Child(go, "Grey" + i, Vector3.zero);
		sc.firstItemPos = 0.5f;
		sc.lastItemPos = 0.5f + 0.15f * (messages.Length - 1);
		// Scroller messages go to the menu root, which holds the BuyMenu component.
		sc.messageTarget = menu;
		return sc;
	}

	static Button MenuButton(GameObject parent, GameObject target, string name, Rect inset, bool grey)
	{
		// Both buttons are added to the same parent object, and each button's three images share
		// its inset.
		Button b = (Button)parent.AddComponent(typeof(Button));
		b.buttonName = name;
		b.message = name;
		b.messageTarget = target;
		b.isGrey = grey;
		foreach (string img in new[] { "Up", "Down", "Grey" })
		{
			GUITexture t = (GUITexture)Child(parent, name + img, Vector3.zero).AddComponent(typeof(GUITexture));
			t.pixelInset = inset;
			if (img == "Up") b.imgUp = t; else if (img == "Down") b.imgDown = t; else b.imgGrey = t;
		}
		Inspect(b);
		return b;
	}

	// The survival end screen with its stat texts.
	static GameObject EndScreenPrefab()
	{
		GameObject root = Host.Prefab("EndScreen");
		endScreenController es = (endScreenController)root.AddComponent(typeof(endScreenController));
		// A local helper that makes a named child with a GUIText and returns the text.
		GUIText T(string n) => (GUIText)Child(root, n, Vector3.zero).AddComponent(typeof(GUIText));
		es.numKilled = T("NumKilled");
		es.numHeadshots = T("NumHeadshots");
		es.giantsKilled = T("GiantsKilled");
		es.accuracy = T("Accuracy");
		es.numWaves = T("NumWaves");
		es.hashText = T("Hash");
		return root;
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPos)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so the given position is relative to the parent.
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPos;
		return go;
	}

	// As the inspector stores them: no null strings (in fields or string arrays) on a component.
	public static Component Inspect(Component c)
	{
		// Walks from the component's own class up to MonoBehaviour, visiting only the public
		// instance fields declared at each level, so public fields of a base class such as WeaponF
		// are included. Null strings become empty; null entries in string arrays are replaced in
		// place, while null arrays and non-public fields are left alone. Returns the component
		// itself so calls can be cast inline.
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (f.FieldType == typeof(string) && f.GetValue(c) == null)
					f.SetValue(c, "");
				else if (f.FieldType == typeof(string[]) && f.GetValue(c) is string[] a)
					for (int i = 0; i < a.Length; i++)
						if (a[i] == null) a[i] = "";
			}
		return c;
	}

	// The laser (slot 8) in the avatar's hand with its beam, as in the scene (used by the weapon and boss tests).
	public static WeaponFLaser Laser(Objects sc)
	{
		GameObject go = new GameObject("WeaponFLaser");
		// Parented directly under the avatar model; slot 8 in weaponScript, and so in
		// Objects.Weapons, is overwritten, while the WeaponF that Build made for slot 8 stays in
		// the scene outside the array.
		go.transform.parent = sc.Avatar.avatar;
		go.AddComponent(typeof(Animation));
		go.AddComponent(typeof(Renderer));
		go.AddComponent(typeof(AudioSource));
		WeaponFLaser laser = (WeaponFLaser)Inspect(go.AddComponent(typeof(WeaponFLaser)));
		laser.avatar = sc.Avatar.avatar.gameObject;
		laser.avatarScript = sc.Avatar;
		laser.WeaponController = sc.WC;
		laser.weaponID = 8;
		laser.AC = sc.Audio;
		sc.Avatar.weaponScript[8] = laser;
		WeaponLaserBeamController beam = (WeaponLaserBeamController)go.AddComponent(typeof(WeaponLaserBeamController));
		beam.laser = laser;
		beam.crosshair = sc.Aim.crosshair;
		beam.laserBeamMesh = new GameObject("LaserBeamMesh");
		beam.laserBeamMesh.AddComponent(typeof(Renderer));
		// The beam and its scale share one transform on the beam mesh object.
		beam.laserBeam = beam.laserBeamScale = beam.laserBeamMesh.transform;
		beam.lense = new GameObject("Lense").transform;
		// The lense has no parent, so this is a world position.
		beam.lense.position = new Vector3(0, 2, 0);
		return laser;
	}

	// Screen point whose shot ray (WeaponController: from ScreenToWorldPoint(x,y,20) away from the camera)
	// passes through world point p.
	public static Vector2 ScreenPoint(Vector3 p)
	{
		// Needs a loaded Game scene, because Camera.main is the camera tagged MainCamera. The
		// depth sp.z is dropped; the ray through the returned point reaches p only if p is in
		// front of the camera, since a point behind it gives a negative depth here.
		Vector3 sp = Camera.main.WorldToScreenPoint(p);
		return new Vector2(sp.x, sp.y);
	}
}
