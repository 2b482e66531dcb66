/*
 * Builds each menu scene in code as an object tree of components, registers it with the test host,
 * then drives it with taps, mouse clicks and knob drags and checks which level loaded, which prefs
 * were set and which movies played. Every scenario runs in the same order: Host.Reset, Given for
 * the prefs, register the scenes, load the scene, then one Step before the first input. The static
 * fields B, M, GUIScreens, GUITune and GUIAt are shared between the builders and the checks, and
 * they are filled when a scene loads. Expect reads a space-separated result string and turns each
 * token into a wait or an assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static GameScene;
using Xunit;

// Jobs 2, 3, 4, 5 and 13: the main menu (MenuController with its screens), the new-game screen,
// the options, the 3D GUIButton main menu (MainMenuGUI) and the pause menu in the Game scene.
public class MenuTests
{
	// ---- scene building (as the engine's scene file would: strings empty, fields set)

	static T Add<T>(GameObject go) where T : Component
	{
		// Components that are MonoBehaviours go through Inspect before they are returned. Any
		// other component, such as a GUITexture or an AudioSource, is returned just as
		// AddComponent made it.
		Component c = go.AddComponent(typeof(T));
		return (T)(c is MonoBehaviour ? Inspect(c) : c);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// The child is parented so that SetActiveRecursively on a screen or foldout also reaches
		// its buttons. It also lets InPauseMenu find screens by name with transform.Find.
		go.transform.parent = parent.transform;
		return go;
	}

	static GUITexture Tex(GameObject parent, string name, Rect inset)
	{
		GUITexture t = Add<GUITexture>(Child(parent, name));
		// pixelInset places the texture in screen pixels, measured from the bottom left.
		t.pixelInset = inset;
		return t;
	}

	// The buttons of the last menu built, by name.
	static Dictionary<string, Button> B = new Dictionary<string, Button>();

	// A menu button 80x30 px at (x, y) (from the bottom left) that sends message to target.
	static Button Btn(GameObject parent, string name, GameObject target, string message, float x, float y)
	{
		GameObject go = Child(parent, name);
		Button b = Add<Button>(go);
		b.buttonName = name;
		b.message = message;
		b.messageTarget = target;
		// The up, down and grey images all share this one 80x30 rect, so whichever state is drawn,
		// it covers the same area.
		Rect r = new Rect(x, y, 80, 30);
		b.imgUp = Tex(go, name + "Up", r);
		b.imgDown = Tex(go, name + "Down", r);
		b.imgGrey = Tex(go, name + "Grey", r);
		// Buttons are keyed by name, so a later button with the same name replaces the earlier
		// one. Because BuildMenu clears B, only the buttons of the most recent build can be
		// reached, and that includes the pause-menu prefab.
		return B[name] = b;
	}

	/// <summary>
	/// Half of the 80x30 size is added to the corner of the active area. A button whose area starts
	/// at (20, 250) is therefore tapped at (60, 265).
	/// </summary>
	static Vector2 Centre(Button b) { return new Vector2(b.activeAreaRect.x + 40, b.activeAreaRect.y + 15); }

	static void Tap(Button b) { Host.Tap(Centre(b)); }

	// Taps the named buttons in turn ("^Name" clicks it with the mouse), 1.2 s apart (a menu slide takes a second).
	static void Taps(string names, Func<string, Vector2> at)
	{
		// Tokens are split on single spaces. An empty token, which a doubled space would produce,
		// makes n[0] throw.
		foreach (string n in names.Split(' '))
		{
			if (n[0] == '^')
				Host.ClickMouse(at(n.Substring(1)));
			else
				Host.Tap(at(n));
			// The pause runs after every tap, the last one included, so any check that follows
			// sees the menu after its slide.
			Host.Run(1.2f);
		}
	}

	// Prefs before the menu loads: "full" (the test's licence flag), "Key=V".
	internal static void Given(string prefs)
	{
		// RemoveEmptyEntries makes an empty string set no prefs at all. Every token other than
		// "full" must be Key=integer, because int.Parse throws on anything else.
		foreach (string g in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			if (g == "full")
				PlayerPrefs.SetInt("Full Version", 1);
			else
				PlayerPrefs.SetInt(g.Split('=')[0], int.Parse(g.Split('=')[1]));
	}

	// The result: "@Level" loaded, "quit", "Key=V" or "Key=-" (no key) in the prefs, "+movie" or
	// "-movie" played or not, "stay" (no level loaded), else a screen condition that screen names.
	static void Expect(string result, Func<string, bool> screen)
	{
		foreach (string e in result.Split(' '))
		{
			// kv is split for every token but is used only by the Key=V branch. Tokens without '='
			// produce a one-element array.
			string[] kv = e.Split('=');
			// The order of these branches matters. "SaveGameExists=-" contains '=', so it is
			// caught as a pref check before the '-' movie branch can see it. "-tutorial.m4v" has
			// no '=', so it falls through to the movie check.
			if (e[0] == '@')
				Assert.True(Host.RunUntil(() => Host.LoadedLevel == e.Substring(1), 20), e);
			else if (e == "quit")
				Assert.True(Host.RunUntil(() => Host.QuitRequested, 5), e);
			else if (e == "stay")
			{
				// "stay" runs 3 s of game time and then requires the host's list of loaded levels
				// to be empty.
				Host.Run(3);
				Assert.Empty(Host.LevelsLoaded);
			}
			else if (kv.Length == 2)
				Assert.Equal(e, kv[0] + "=" + (PlayerPrefs.HasKey(kv[0]) ? PlayerPrefs.GetInt(kv[0]).ToString() : "-"));
			else if (e[0] == '+' || e[0] == '-')
				Assert.True(Host.RunUntil(() => Host.MoviesPlayed.Exists(f => f.EndsWith(e.Substring(1))), e[0] == '+' ? 5 : 0) == (e[0] == '+'), e);
			else
				Assert.True(Host.RunUntil(() => screen(e), 5), e);
		}
		// Host errors are checked once, after every token has passed.
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Holds the handles a test needs after BuildMenu. Leaderboard records the calls it receives,
	/// which MenuShows reads for "leaderboard".
	/// </summary>
	class Menu
	{
		public MenuController MC;
		public MainMenu Main;
		public NewGameMenu New;
		public Options Opt;
		public SavePrompt Prompt;
		public Leaderboard Leaderboard;
		public Slider Sound, Music;
		public AudioSource Tune;
		public AudioController AC;
	}

	// The menu under root: MenuController with its four screens (main menu, new game, options,
	// save prompt); in the main menu scene, also the fader, the sounds and the music.
	static Menu BuildMenu(GameObject root, bool startMenu)
	{
		Menu m = new Menu();
		// A fresh dictionary is made on every build, so button names from an earlier menu, or from
		// the main menu before the pause prefab was built, cannot be reached.
		B = new Dictionary<string, Button>();
		m.MC = Add<MenuController>(root);
		m.MC.startMenu = startMenu;
		m.MC.MoM = Add<MoveOMaticGUIMenu>(root);
		GameObject faderGO = Child(root, "Fader");
		Add<GUITexture>(faderGO);
		// The fader object gets its GUITexture before the Fader is added, so the Fader sits on an
		// object that already has one.
		m.MC.fader = Add<Fader>(faderGO);

		// screen 0: main menu
		GameObject main = Child(root, "MainMenu");
		m.Main = Add<MainMenu>(main);
		m.Main.MenuController = m.MC;
		m.Main.buttons = Add<ButtonProcessor>(main);
		m.Main.mouse = Add<MouseControl>(main);
		// The buttons form a column at x 20, 40 px apart from y 250 down to 10, with Quit on its
		// own at x 380. Each one sends its message to the main-menu object itself, and the fifth
		// button's message is empty.
		m.Main.buttons.buttonArray = new[] { Btn(main, "NewGame", main, "NewGame", 20, 250), Btn(main, "Continue", main, "Resume", 20, 210),
			Btn(main, "Options", main, "SpawnOptionsMenu", 20, 170), Btn(main, "Credits", main, "Credits", 20, 130), Btn(main, "OpenFeint", main, "", 20, 90),
			Btn(main, "Zombie", main, "PlayZombieSurvival", 20, 50), Btn(main, "Movies", main, "PlayAllMovies", 20, 10), Btn(main, "Quit", main, "QuitGame", 380, 10) };
		// The mouse control shares the same array, so a "^Name" click and a touch find the same
		// buttons.
		m.Main.mouse.buttonArray = m.Main.buttons.buttonArray;
		m.Main.allMovies = Child(main, "AllMovies");
		m.Main.OpenFeintStuff = Child(main, "OpenFeintStuff");
		m.Leaderboard = Add<Leaderboard>(m.Main.OpenFeintStuff);
		m.Main.MainMenuGO = main;
		m.Main.zombieSurvivalButton = B["Zombie"];
		m.Main.playMovieButton = B["Movies"];
		// One Button serves as both the shop and the leaderboard button. Both texture pairs share
		// its 20,90 rect.
		m.Main.shop = m.Main.OpenFeintButton = B["OpenFeint"];
		Rect shopRect = new Rect(20, 90, 80, 30);
		m.Main.shopText = new[] { Tex(main, "ShopUp", shopRect), Tex(main, "ShopDown", shopRect) };
		m.Main.OFTexture = new[] { Tex(main, "OFUp", shopRect), Tex(main, "OFDown", shopRect) };

		// screen 1: new game, with its difficulty and boss foldouts
		GameObject ng = Child(root, "NewGameMenu");
		m.New = Add<NewGameMenu>(ng);
		m.New.MenuController = m.MC;
		m.Main.NewGameMenu = m.New;
		m.New.buttons = Add<ButtonProcessor>(ng);
		m.New.mouse = Add<MouseControl>(ng);
		// The new-game buttons stand at x 130. Their column reaches x 210, which leaves the
		// god-mode point at (280, 140) outside every button.
		m.New.buttons.buttonArray = new[] { Btn(ng, "Story", ng, "ShowDifficulty", 130, 250), Btn(ng, "Bosses", ng, "ShowBossTrials", 130, 210),
			Btn(ng, "Survival", ng, "PlaySurvival", 130, 170), Btn(ng, "ZombieSurvival", ng, "PlayZombieSurvival", 130, 130),
			Btn(ng, "Info", ng, "Info", 130, 90), Btn(ng, "Back", ng, "Back", 130, 50) };
		m.New.mouse.buttonArray = m.New.buttons.buttonArray;
		m.New.survivalButton = B["Survival"];
		m.New.MoviePlayer = Add<MoviePlayer>(Child(ng, "MoviePlayer"));
		m.New.difficultyFoldout = Child(ng, "DifficultyFoldout");
		m.New.difficultyButtons = Add<ButtonProcessor>(m.New.difficultyFoldout);
		// The foldout buttons send their messages to the new-game object, not to the foldout.
		// Easy, Medium and Hard use the same points as NewGame, Continue and Options, so which one
		// a tap reaches depends on which processor is taking input.
		m.New.difficultyButtons.buttonArray = new[] { Btn(m.New.difficultyFoldout, "Easy", ng, "PlayEasy", 20, 250),
			Btn(m.New.difficultyFoldout, "Medium", ng, "PlayMedium", 20, 210), Btn(m.New.difficultyFoldout, "Hard", ng, "PlayHard", 20, 170) };
		m.New.bossFoldout = Child(ng, "BossFoldout");
		m.New.bossButtons = Add<ButtonProcessor>(m.New.bossFoldout);
		Button[] boss = new Button[5];
		for (int i = 0; i < 5; i++)
		{
			// Boss1 to Boss5 stand 40 px apart, from y 250 down to 90.
			boss[i] = Btn(m.New.bossFoldout, "Boss" + (i + 1), ng, "Boss" + (i + 1), 20, 250 - 40 * i);
			// Every boss button starts grey. The data rows expect only an unlocked boss to start a
			// game; "Boss1Unlocked" followed by a tap on Boss2 expects "stay".
			boss[i].isGrey = true;
		}
		// This single array is shared by the foldout's processor, the new-game menu and
		// UnlockBossButtons.
		m.New.bossButtons.buttonArray = m.New.bossIButtons = Add<UnlockBossButtons>(ng).bossButtons = boss;
		LevelSelectorAndGodModeButtons levels = Add<LevelSelectorAndGodModeButtons>(ng);
		// LevelSelectorAndGodModeButtons works with the new-game script and its processor. The
		// "GodMode" row expects it to start a game at stage 4 on difficulty 2.
		levels.NewLevelScript = m.New;
		levels.buttons = m.New.buttons;

		// screen 2: options
		GameObject opt = Child(root, "Options");
		m.Opt = Add<Options>(opt);
		m.Opt.MenuController = m.MC;
		m.Opt.buttons = Add<ButtonProcessor>(opt);
		m.Opt.mouse = Add<MouseControl>(opt);
		// The order of this array is relied on: Job13 treats index 0 as the aim style and index 1
		// as return to main menu.
		m.Opt.buttons.buttonArray = new[] { Btn(opt, "Style", opt, "ToggleStyle", 250, 250),
			Btn(opt, "ReturnToMainMenu", opt, "ReturnToMainMenu", 250, 90), Btn(opt, "Return", opt, "Return", 250, 50) };
		m.Opt.mouse.buttonArray = m.Opt.buttons.buttonArray;
		m.Opt.sliders = Add<SliderProcessor>(opt);
		// The sound knob spans y 170–200 and the music knob y 130–160. DragKnob presses at their
		// middles, 185 and 145.
		m.Sound = SliderAt(opt, "Sound", "PrefsSound", 170);
		m.Music = SliderAt(opt, "Music", "PrefsMusic", 130);
		// Both sliders send the same message to the options object. The music test expects the
		// playing tune's volume to follow at once.
		m.Sound.message = m.Music.message = "ReInitializeAllAudioControllers";
		m.Sound.messageTarget = m.Music.messageTarget = opt;
		m.Opt.sliders.sliderArray = new[] { m.Sound, m.Music };
		// Job13 expects this hider to be gone when the options are shown in the pause menu.
		m.Opt.hider = Child(opt, "Hider");

		// screen 3: save prompt
		GameObject prompt = Child(root, "SavePrompt");
		m.Prompt = Add<SavePrompt>(prompt);
		m.Prompt.MenuController = m.MC;
		m.Prompt.buttons = Add<ButtonProcessor>(prompt);
		m.Prompt.mouse = Add<MouseControl>(prompt);
		// Yes stands at (200, 150) and No at (300, 150). The mouse and the touch processors share
		// one array.
		m.Prompt.buttons.buttonArray = m.Prompt.mouse.buttonArray = new[] { Btn(prompt, "Yes", prompt, "Yes", 200, 150), Btn(prompt, "No", prompt, "No", 300, 150) };

		// The order of this array is the screen index used by MenuController: 0 main, 1 new game,
		// 2 options, 3 prompt.
		m.MC.screens = new[] { main, ng, opt, prompt };
		// Both foldouts start inactive. Job3 waits for the difficulty processor to take input
		// after Story is tapped.
		m.New.difficultyFoldout.SetActiveRecursively(false);
		m.New.bossFoldout.SetActiveRecursively(false);
		return m;
	}

	// A slider whose knob (20x30 px) runs from x 250 (0) to 350 (100), starting at 100.
	static Slider SliderAt(GameObject parent, string name, string pref, float y)
	{
		GameObject go = Child(parent, name);
		Slider s = Add<Slider>(go);
		s.buttonName = name;
		s.saveHere = pref;
		// With the range 250–350, the knob x maps linearly to 0–100. A knob at x 290 reads (290 −
		// 250) / 100 = 40.
		s.minPos = 250;
		s.maxPos = 350;
		// The knob starts at x 350, which is the value 100.
		s.img = Tex(go, name + "Knob", new Rect(350, y, 20, 30));
		return s;
	}

	// Drags the slider knob at height y by dx px.
	static void DragKnob(float y, float dx)
	{
		// The press lands at x 360, the middle of a 20 px knob at 350. Began, Moved and Ended each
		// get their own frame, and the Moved touch carries dx as its delta.
		Host.SetTouches(new Touch(0, new Vector2(360, y), TouchPhase.Began, Vector2.zero, 1));
		Host.Step();
		// Worked example: DragKnob(185, −60) moves the touch from 360 to 300. The knob ends at
		// 290, which reads 40, and Job4 asserts both 40 and a volume of 0.4.
		Host.SetTouches(new Touch(0, new Vector2(360 + dx, y), TouchPhase.Moved, new Vector2(dx, 0), 1));
		Host.Step();
		Host.SetTouches(new Touch(0, new Vector2(360 + dx, y), TouchPhase.Ended, Vector2.zero, 1));
		Host.Step();
	}

	/// <summary>
	/// M is set by the scene factory, so it is only valid after "MainMenu" has loaded, and every
	/// reload rebuilds it.
	/// </summary>
	static Menu M;

	// The MainMenu scene: menu, camera fader, sounds and the music (its tune plays on awake).
	static void RegisterMainMenu()
	{
		// The factory runs at each load of "MainMenu". A return to the main menu therefore builds
		// a fresh menu and a fresh M.
		Host.RegisterScene("MainMenu", () =>
		{
			GameObject root = new GameObject("Menu");
			M = BuildMenu(root, true);
			GameObject sounds = new GameObject("MenuAudio");
			Add<AudioSource>(sounds);
			M.AC = Add<AudioController>(sounds);
			// The click sound goes in slot 0. Job2 expects the audio to play when NewGame is
			// tapped.
			M.AC.sound[0] = (AudioClip)Resources.Load("Sounds/click", typeof(AudioClip));
			M.MC.AC = M.AC;
			GameObject music = new GameObject("Music");
			// The music object carries the MusicController tag. Job2 expects this looping tune to
			// play in the menu and to stop once Credits loads.
			music.tag = "MusicController";
			M.Tune = Add<AudioSource>(music);
			M.Tune.clip = (AudioClip)Resources.Load("Music/Menu", typeof(AudioClip));
			M.Tune.loop = true;
			Add<MusicController>(music);
		});
		// The FadeOut prefab is registered once for each RegisterMainMenu call, outside the
		// factory, so it is already in place before the scene loads.
		GameObject fadeOut = Host.Prefab("FadeOut");
		fadeOut.AddComponent(typeof(GUITexture));
		Inspect(fadeOut.AddComponent(typeof(FadeFromBlackGUITextureAndDestroyGameObject)));
		Host.RegisterResource("ALL/GUI/FadeOut", fadeOut);
	}

	static void StartMainMenu(string given)
	{
		Host.Reset();
		Given(given);
		RegisterMainMenu();
		Host.LoadScene("MainMenu");
		// One frame passes after the load before the first tap.
		Host.Step();
	}

	/// <summary>
	/// Waits up to 5 s for the processor to accept input, which happens once its screen is showing.
	/// </summary>
	static bool Shows(ButtonProcessor screen) { return Host.RunUntil(() => screen.inputOK, 5); }

	// A button's centre; "GodMode" is the new-game screen's god-mode area (LevelSelectorAndGodModeButtons).
	static Vector2 At(string button) { return button == "GodMode" ? new Vector2(280, 140) : Centre(B[button]); }

	// The menu's screens as Expect names them: "new" or "prompt" (takes input), or "leaderboard" (opened).
	static bool MenuShows(string screen)
	{
		// Any name other than "leaderboard" or "prompt" checks the new-game screen, which is how
		// "new" is handled.
		return screen == "leaderboard" ? M.Leaderboard.Calls.Contains("LaunchOpenFeint") : screen == "prompt" ? M.Prompt.buttons.inputOK : M.New.buttons.inputOK;
	}

	// ---- the 3D main menu (MainMenuGUI): seven screens of GUIButtons (80x30 px areas)

	static GameObject[] GUIScreens;
	static AudioSource GUITune;

	/// <summary>
	/// Centres are keyed by button name and are never cleared. Each load rewrites the same names
	/// with the same points. A name that is missing gives Vector2.zero through GetValueOrDefault,
	/// so the tap lands at the origin.
	/// </summary>
	static Dictionary<string, Vector2> GUIAt = new Dictionary<string, Vector2>();

	static GameObject GUIBtn(GameObject screen, GameObject target, string name, float x, float y)
	{
		// The centre of the 80x30 area: a button at (20, 250) is tapped at (60, 265).
		GUIAt[name] = new Vector2(x + 40, y + 15);
		GameObject go = Child(screen, name);
		GUIButton b = Add<GUIButton>(go);
		b.target = target;
		b.area = new Rect(x, y, 80, 30);
		b.pressObj = Child(go, name + "Press");
		b.upObj = Child(go, name + "Up");
		return go;
	}

	static void StartGUIMenu(string given)
	{
		Host.Reset();
		Given(given);
		RegisterGUIMenu();
		Host.LoadScene("MainMenu");
		Host.Step();
	}

	// The GUI menu's screens as Expect names them: "s1" mode select in front, "s2" options in front,
	// "s3" save prompt shown, "off3" save prompt hidden.
	static bool GUIShows(string screen)
	{
		// The last character of the name picks the screen: "s1" gives 1, "s2" gives 2, "off3"
		// gives 3. Only the s1 and s2 checks use the position p.
		Vector3 p = GUIScreens[screen[screen.Length - 1] - '0'].transform.position;
		// The checks compare against the start positions. Screen 1 begins at x −440, so "s1" means
		// it has slid to x 400. Screen 2 begins at z 480, so "s2" means it has reached z 0.
		return screen == "off3" ? !GUIScreens[3].active : screen == "s3" ? GUIScreens[3].active : screen == "s2" ? p.z == 0 : p.x == 400;
	}

	static void RegisterGUIMenu()
	{
		Host.RegisterScene("MainMenu", () =>
		{
			GameObject root = new GameObject("GUIMenu");
			GameObject[] sc = GUIScreens = new GameObject[7];
			// These are the start positions by screen index. Screen 0 is at the front, and Job5
			// expects it at x 1252 after Play. Screens 4 and 5 wait at x 1200, and Story brings
			// screen 4 to x 455.
			Vector3[] pos = { new Vector3(400, 0, -117), new Vector3(-440, 0, 0), new Vector3(400, 0, 480), new Vector3(400, 0, 0), new Vector3(1200, 0, 0), new Vector3(1200, 0, 0), new Vector3(400, 0, 0) };
			for (int i = 0; i < 7; i++)
			{
				sc[i] = Child(root, "Screen" + i);
				sc[i].transform.position = pos[i];
			}
			MainMenuGUI gui = Add<MainMenuGUI>(root);
			gui.MoM = Add<MoveOMaticGUIMenu>(root);
			gui.screens = sc;
			string[] main = { "Play", "Resume", "Options", "Shop", "Quit" };
			for (int i = 0; i < main.Length; i++)
				GUIBtn(sc[0], root, main[i], 20, 250 - 40 * i);
			// Resume is found by name under screen 0. The "Resume" row expects it to load Game
			// only when a save exists.
			gui.resume = sc[0].transform.Find("Resume").gameObject;
			// Screen 6 holds Movies and Zombies. Both are reachable from the first tap of a test.
			GUIBtn(sc[6], root, "Movies", 120, 250);
			GUIBtn(sc[6], root, "Zombies", 120, 210);
			string[] mode = { "Story", "Survival", "Boss", "Back", "Credits" };
			for (int i = 0; i < mode.Length; i++)
				GUIBtn(sc[1], root, mode[i], 220, 250 - 40 * i);
			GUIBtn(sc[2], root, "Return", 20, 20);
			GUIBtn(sc[3], root, "Yes", 120, 20);
			GUIBtn(sc[3], root, "No", 220, 20);
			// The save prompt starts inactive. "s3" and "off3" read its active flag, not its
			// position.
			sc[3].SetActiveRecursively(false);
			string[] story = { "Easy", "Meduim", "Hard" };
			for (int i = 0; i < story.Length; i++)
				GUIBtn(sc[4], root, story[i], 320, 250 - 40 * i);
			// The boss buttons use the same points as Easy, Meduim and Hard, and screens 4 and 5
			// start at the same spot.
			for (int i = 0; i < 5; i++)
				GUIBtn(sc[5], root, "Boss" + (i + 1), 320, 250 - 40 * i);
			gui.freeVersion = Child(root, "FreeVersion");
			// freeVersion starts inactive.
			gui.freeVersion.active = false;
			GameObject cam = new GameObject("Main Camera");
			gui.cam = Add<Camera>(cam);
			Add<GUITexture>(cam);
			// The camera object carries the GUITexture the Fader sits on.
			gui.fader = Add<Fader>(cam);
			GameObject sounds = new GameObject("MenuAudio");
			Add<AudioSource>(sounds);
			gui.AC = Add<AudioController>(sounds);
			GameObject music = new GameObject("Music");
			music.tag = "MusicController";
			GUITune = Add<AudioSource>(music);
			GUITune.clip = (AudioClip)Resources.Load("Music/Menu", typeof(AudioClip));
			GUITune.loop = true;
			Add<MusicController>(music);
		});
	}

	// ---- the pause menu in the Game scene (tests/GameScene.cs), its menu prefab built by BuildMenu

	static GameScene.Objects StartPausedGame(bool fullVersion, Action beforePause = null, string given = "")
	{
		Host.Reset();
		Given(given);
		if (fullVersion)
			PlayerPrefs.SetInt("Full Version", 1);
		// The game is started on difficulty 1 with absolute aiming.
		PlayerPrefs.SetInt("Difficulty", 1);
		PlayerPrefs.SetInt("PrefsAimAbsolute", 1);
		GameScene.Register();
		GameObject prefab = Host.Prefab("PauseMenuGroup");
		// Building the pause menu with BuildMenu also replaces B. M is not changed, so only
		// InPauseMenu reaches these screens.
		BuildMenu(prefab, true);
		// The prefab is registered under the pause-menu path before Game loads.
		Host.RegisterResource(GameScene.PauseMenuPath, prefab);
		Host.LoadScene("Game");
		GameScene.Objects s = GameScene.Current;
		Host.Step();
		// The pause button is only tapped once the pause component is no longer deactivated, which
		// may take up to 30 s.
		Assert.True(Host.RunUntil(() => !s.Pause.deactivated, 30));
		// The hook runs in a live game just before pausing.
		// Faults_PausingKeepsTheRunsZombieAndBossTrialFlags uses it to set the run's flags.
		beforePause?.Invoke();
		// The top-right point (780, 460) toggles pause. The checks right after it expect the tap
		// alone to open the menu and set timeScale to 0.
		Host.Tap(new Vector2(780, 460));
		Assert.True(s.Pause.on);
		Assert.Equal(0f, Time.timeScale);
		Host.Step();
		return s;
	}

	static T InPauseMenu<T>(GameScene.Objects s, string screen) where T : Component
	{
		// The screen is found by child name under the pause menu object. If the component is
		// missing, GetComponent yields null and the cast returns null.
		return (T)s.Pause.mM.transform.Find(screen).gameObject.GetComponent(typeof(T));
	}

	// ---- jobs

	[Fact]
	public void Job2_MainMenuGreysContinueGoesToNewGameAndBackAndLeavesForCredits()
	{
		StartMainMenu("full");
		// The tune plays on awake, before any input.
		Assert.True(M.Tune.isPlaying);
		Assert.True(B["Continue"].isGrey);
		Taps("Continue", At);
		Assert.Equal("MainMenu", Host.LoadedLevel);

		Host.Tap(At("NewGame"));
		Assert.True(M.AC.audio.isPlaying);
		Assert.True(Shows(M.New.buttons));
		Assert.False(M.Main.buttons.inputOK);
		// MenuController moves to x −1 while the new-game screen shows and back to 0 on Back.
		Assert.Equal(-1f, M.MC.transform.position.x, 3);

		Taps("Back", At);
		Assert.True(Shows(M.Main.buttons));
		Assert.False(M.New.buttons.inputOK);
		Assert.Equal(0f, M.MC.transform.position.x, 3);

		Taps("Credits", At);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Credits", 10));
		// Loading Credits stops the menu music.
		Assert.False(M.Tune.isPlaying);
		Assert.Empty(Host.Errors);
	}

	// Every other button of the main menu (job 2) and of the new-game screen (job 3).
	[Theory]
	[InlineData("full SaveGameExists=1", "Continue", "@Game")]
	[InlineData("full SaveGameExists=1", "NewGame", "prompt")]
	[InlineData("full SaveGameExists=1", "NewGame Yes", "new")]
	[InlineData("full SaveGameExists=1", "NewGame No Continue", "@Game")]
	[InlineData("full", "NewGame GodMode", "@Game GodMode=1 Difficulty=2 StartAtStage=4")]
	[InlineData("", "NewGame", "@Game")]
	[InlineData("", "OpenFeint", "@Credits Shop=1")]
	[InlineData("full", "OpenFeint", "leaderboard stay")]
	[InlineData("full SaveGameExists=1 SaveStage=3 Weapon4Unlocked=1", "Zombie", "@Game Survival=1 Difficulty=1 Zombie=1 SaveGameExists=- SaveStage=- Weapon4Unlocked=-")]
	[InlineData("full", "Movies", "@PlayAllMovies")]
	[InlineData("full", "^Quit", "quit")]
	[InlineData("full tutorialDone=1", "NewGame Story Easy", "@Game Difficulty=0 -tutorial.m4v +cutScene01_FINAL.mp4")]
	[InlineData("full", "NewGame Story Hard", "@Game Difficulty=2")]
	[InlineData("full SaveStage=3", "NewGame Survival", "@Game Survival=1 Difficulty=1 Zombie=0 SaveStage=-")]
	[InlineData("full", "NewGame ZombieSurvival", "@Game Survival=1 Difficulty=1 Zombie=1")]
	[InlineData("full tutorialDone=1 Boss1Unlocked=1", "NewGame Bosses Boss1", "@Game StartAtStage=0 BossBattle=1 -cutScene01_FINAL.mp4")]
	[InlineData("full tutorialDone=1 Boss2Unlocked=1", "NewGame Bosses Boss2", "@Game StartAtStage=1 BossBattle=1")]
	[InlineData("full tutorialDone=1 Boss3Unlocked=1", "NewGame Bosses Boss3", "@Game StartAtStage=2 BossBattle=1")]
	[InlineData("full tutorialDone=1 Boss4Unlocked=1", "NewGame Bosses Boss4", "@Game StartAtStage=3 BossBattle=1")]
	[InlineData("full tutorialDone=1 Boss5Unlocked=1", "NewGame Bosses Boss5", "@Game StartAtStage=4 BossBattle=1")]
	[InlineData("full Boss1Unlocked=1", "NewGame Bosses Boss2", "stay")]
	[InlineData("full", "NewGame Info", "+tutorial.m4v new tutorialDone=1")]
	public void Job2And3_MenuButton(string given, string taps, string result)
	{
		// Each row gives the prefs, the taps and the Expect tokens. For example, "NewGame No
		// Continue" with a save declines the prompt and then continues, loading Game.
		StartMainMenu(given);
		Taps(taps, At);
		Expect(result, MenuShows);
	}

	[Fact]
	public void Job3_NewGameStoryOnMediumPlaysTutorialAndIntroThenLoadsGame()
	{
		StartMainMenu("full");
		Taps("NewGame", At);
		Assert.True(Shows(M.New.buttons));
		Taps("Story", At);
		Assert.True(Shows(M.New.difficultyButtons));
		Taps("Medium", At);

		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Game", 20));
		Assert.Equal(1, PlayerPrefs.GetInt("Difficulty"));
		Assert.Equal(1, PlayerPrefs.GetInt("tutorialDone"));
		// The tutorial plays before the intro cut scene, and nothing else is played.
		Assert.Equal(new[] { "tutorial.m4v", "/sdcard/data/battlebears1/videos/cutScene01_FINAL.mp4" }, Host.MoviesPlayed);
		// A story start must leave no BossBattle key behind.
		Assert.False(PlayerPrefs.HasKey("BossBattle"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job4_OptionsSaveAimStyleAndSoundVolumeThenReturn()
	{
		StartMainMenu("full");
		Taps("Options", At);
		Assert.True(Shows(M.Opt.buttons));
		// The options screen shows with MenuController at y 1, and Return brings it back to 0.
		Assert.Equal(1f, M.MC.transform.position.y, 3);

		Taps("Style", At);
		Assert.Equal(1, PlayerPrefs.GetInt("PrefsAimAbsolute"));

		DragKnob(185, -60);	// the sound knob 60 px to the left: 40 %
		Assert.Equal(40, PlayerPrefs.GetInt("PrefsSound"));
		// AudioController applies the new 40 % at once, as a volume of 0.4.
		Assert.Equal(0.4f, M.AC.audio.volume, 3);

		Taps("Return", At);
		Assert.True(Shows(M.Main.buttons));
		Assert.False(M.Opt.buttons.inputOK);
		Assert.Equal(0f, M.MC.transform.position.y, 3);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job5_GUIButtonMenuPlayStoryHardLoadsGame()
	{
		StartGUIMenu("full");
		Taps("Resume", GUIAt.GetValueOrDefault);	// greyed without a save
		Taps("Play", GUIAt.GetValueOrDefault);
		// Play slides screen 1 to x 400 within 2 s and moves screen 0 to x 1252.
		Assert.True(Host.RunUntil(() => GUIScreens[1].transform.position.x == 400, 2));
		Assert.Equal(1252f, GUIScreens[0].transform.position.x);
		Taps("Story", GUIAt.GetValueOrDefault);
		Assert.True(Host.RunUntil(() => GUIScreens[4].transform.position.x == 455, 2));
		Taps("Hard", GUIAt.GetValueOrDefault);

		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Game", 10));
		Assert.Equal(new[] { "Game" }, Host.LevelsLoaded.ToArray());
		Assert.Equal(2, PlayerPrefs.GetInt("Difficulty"));
		// A hard story start from this menu sets IntroMovie to 1 and loads only Game.
		Assert.Equal(1, PlayerPrefs.GetInt("IntroMovie"));
		Assert.False(GUITune.isPlaying);
		Assert.Empty(Host.Errors);
	}

	// Every other button of the GUIButton main menu (job 5).
	[Theory]
	[InlineData("full SaveGameExists=1", "Resume", "@Game")]
	[InlineData("full SaveGameExists=1", "Play", "s3")]
	[InlineData("full SaveGameExists=1", "Play Yes", "s1 off3")]
	[InlineData("full SaveGameExists=1", "Play No Options", "off3 s2")]
	[InlineData("", "Play", "@Game IntroMovie=1")]
	[InlineData("full", "Play Story Easy", "@Game Difficulty=0 IntroMovie=1")]
	[InlineData("full", "Play Story Meduim", "@Game Difficulty=1 IntroMovie=1")]
	[InlineData("full SaveGameExists=1", "Play Yes Survival", "@Game Survival=1 Difficulty=1 SaveGameExists=-")]
	[InlineData("full SaveGameExists=1", "Zombies", "@Game Survival=1 Difficulty=1 Zombie=1 SaveGameExists=-")]
	[InlineData("full", "Play Boss Boss1", "@Game StartAtStage=0 BossBattle=1 Difficulty=2")]
	[InlineData("full", "Play Boss Boss2", "@Game StartAtStage=1 BossBattle=1")]
	[InlineData("full", "Play Boss Boss3", "@Game StartAtStage=2 BossBattle=1")]
	[InlineData("full", "Play Boss Boss4", "@Game StartAtStage=3 BossBattle=1")]
	[InlineData("full", "Play Boss Boss5", "@Game StartAtStage=4 BossBattle=1")]
	[InlineData("full", "Options Return Play", "s1")]
	[InlineData("full", "Movies", "@PlayAllMovies")]
	[InlineData("full", "Play Credits", "@Credits Shop=0")]
	[InlineData("full", "Shop", "@Credits Shop=1")]
	[InlineData("full", "Play Story Back Options", "s2")]
	[InlineData("full", "Quit", "quit")]
	public void Job5_GUIButton(string given, string taps, string result)
	{
		// GUIAt.GetValueOrDefault turns each name into its centre.
		StartGUIMenu(given);
		Taps(taps, GUIAt.GetValueOrDefault);
		Expect(result, GUIShows);
	}

	[Fact]
	public void Job13_PauseStopsTimeAndOptionsReturnsToMainMenu()
	{
		GameScene.Objects s = StartPausedGame(true);
		// With the full version, the pause menu's Options must show while time stays stopped.
		Tap(InPauseMenu<MainMenu>(s, "MainMenu").buttons.buttonArray[2]);	// Options
		Options options = InPauseMenu<Options>(s, "Options");
		Assert.True(Shows(options.buttons));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(options.hider);
		Tap(options.buttons.buttonArray[0]);	// aim style: relative
		Assert.True(s.Aim.relative);

		Tap(options.buttons.buttonArray[1]);	// Return to main menu
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 10));
		// Going back to the main menu restores timeScale to 1.
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Errors);
	}

	// Job 10 from the menus: survival lost, back to the main menu, then zombie survival: nothing of the lost game comes along.
	[Fact]
	public void Job10_SurvivalLostThenZombieSurvivalStartsWithoutTheLostGamesEnemies()
	{
		// With 40 enemies per wave, survival ends with the player dead.
		StartMainMenu("full PrefsAimAbsolute=1 StartNumEnemies=40");
		// Game is registered after the main menu is loaded, because StartMainMenu's Host.Reset
		// would otherwise clear it.
		GameScene.Register();
		Taps("NewGame Survival", At);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Game", 20));
		Assert.True(Host.RunUntil(() => GameScene.Current.Avatar.dead, 90));
		Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(endScreenController)).Length == 1, 20));
		Host.Run(5);
		// The tap at the screen centre is made after 5 s, which leaves the end screen time to take
		// input.
		Host.Tap(new Vector2(400, 240));
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 10));
		Host.Step();
		Taps("Zombie", At);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Game", 20));
		Assert.True(Host.RunUntil(() => GameScene.Current.GC.numSpawned > 0, 20));
		// Every enemy present once spawning has begun must have "Zombie" in its name.
		Assert.All(UnityEngine.Object.FindObjectsOfType(typeof(EnemyController)), e => Assert.Contains("Zombie", e.name));
		Assert.Empty(Host.Errors);
	}

	// ---- faults in the rules these jobs rest on

	[Fact]
	public void Faults_GUIMenuStoryAfterAZombieRunIsNoZombieRun()
	{
		StartGUIMenu("full Zombie=1");
		Taps("Play Story Easy", GUIAt.GetValueOrDefault);
		// A story start after a zombie run must load Game with Zombie set back to 0.
		Expect("@Game Zombie=0", GUIShows);
	}

	[Fact]
	public void Faults_FreeBuildPauseMenuResumeClosesTheMenu()
	{
		GameScene.Objects s = StartPausedGame(false);
		Tap(InPauseMenu<MainMenu>(s, "MainMenu").buttons.buttonArray[1]);	// Resume
		// In the free build, Resume must close the pause within 3 s, restore time and remove the
		// menu object.
		Assert.True(Host.RunUntil(() => !s.Pause.on && Time.timeScale == 1f, 3));
		Assert.False(s.Pause.mM);
	}

	[Fact]
	public void Faults_PausingKeepsTheRunsZombieAndBossTrialFlags()
	{
		StartPausedGame(true, () => { PlayerPrefs.SetInt("Zombie", 1); PlayerPrefs.SetInt("BossBattle", 1); PlayerPrefs.SetInt("StartAtStage", 2); });
		// After pausing, the three flags set by the hook must still read 1, 1, 2.
		Assert.Equal(new[] { 1, 1, 2 }, new[] { "Zombie", "BossBattle", "StartAtStage" }.Select(PlayerPrefs.GetInt));
	}

	[Fact]
	public void Faults_TappingTheSoundSliderWithoutDragKeepsTheVolume()
	{
		StartMainMenu("PrefsSound=70");
		Taps("Options", At);
		Assert.True(Shows(M.Opt.buttons));
		// The tap lands on the knob's middle (its x plus 10) at the sound row's y 185, with no
		// Moved phase, so the volume must stay at 70, which is 0.7.
		Host.Tap(new Vector2(M.Sound.img.pixelInset.x + 10, 185));
		Host.Step();
		Assert.Equal(70, PlayerPrefs.GetInt("PrefsSound"));
		Assert.Equal(0.7f, M.AC.audio.volume, 3);
	}

	[Fact]
	public void Faults_MusicSliderReachesThePlayingMusicAtOnce()
	{
		StartMainMenu("");
		Taps("Options", At);
		Assert.True(Shows(M.Opt.buttons));
		// The music knob moved 70 px to the left reads 30, and the playing tune's volume must be
		// 0.3.
		DragKnob(145, -70);
		Assert.Equal(30, PlayerPrefs.GetInt("PrefsMusic"));
		Assert.Equal(0.3f, M.Tune.volume, 3);
	}

	[Fact]
	public void Faults_FreeBuildNewGameFromPauseMenuRestartsARunningGame()
	{
		GameScene.Objects s = StartPausedGame(false);
		Tap(InPauseMenu<MainMenu>(s, "MainMenu").buttons.buttonArray[0]);	// New Game
		// The check waits for Game to appear in the load list, then one frame later expects
		// timeScale back at 1.
		Assert.True(Host.RunUntil(() => Host.LevelsLoaded.Contains("Game"), 10));
		Host.Step();
		Assert.Equal(1f, Time.timeScale);
	}

	// A touch that slides onto a button from outside, after an earlier tap, is no long press that turns input off.
	[Fact]
	public void Faults_TouchSlidingOntoAButtonAfterATapIsNoLongPress()
	{
		StartMainMenu("full");
		Taps("OpenFeint", At);	// a short tap: the leaderboard opens, the screen stays
		Vector2 on = At("OpenFeint");
		// The touch begins 200 px to the right of the button, outside its 80 px width, and then
		// slides onto it.
		Host.SetTouches(new Touch(0, new Vector2(on.x + 200, on.y), TouchPhase.Began, Vector2.zero, 1));
		Host.Step();
		// The touch is held still on the button, one frame at a time, for 2.5 s of game time. The
		// processor must still accept input afterwards.
		for (float end = Time.time + 2.5f; Time.time < end; Host.Step())
			Host.SetTouches(new Touch(0, on, TouchPhase.Stationary, Vector2.zero, 1));
		Assert.True(M.Main.buttons.inputOK);
	}

	// The wave ends (AlwaysOff) less than 3 s after the pause menu closed: it stays locked through the buy menu.
	[Fact]
	public void Faults_PauseMenuClosedJustBeforeTheWaveEndsStaysLocked()
	{
		// One enemy per wave, so a single kill ends the wave.
		GameScene.Objects s = StartPausedGame(true, null, "StartNumEnemies=1");
		Tap(InPauseMenu<MainMenu>(s, "MainMenu").buttons.buttonArray[1]);	// Resume
		float closed = Time.time;
		Assert.True(Host.RunUntil(() => !s.Pause.on && Time.timeScale == 1f, 3));
		Assert.True(GameTests.ShootDown((EnemyController)UnityEngine.Object.FindObjectsOfType(typeof(EnemyController))[0]));
		Assert.True(Host.RunUntil(() => s.GC.waveEndTime > 0, 3));
		// The wave must end less than 3 s after the pause menu closed.
		Assert.True(s.GC.waveEndTime < closed + 3);
		// After 4 s in the buy menu, a tap on the pause corner must not open the pause.
		Host.Run(4);
		Host.Tap(new Vector2(780, 460));
		Assert.False(s.Pause.on);
	}
}
