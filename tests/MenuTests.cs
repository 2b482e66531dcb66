using System.Reflection;
using UnityEngine;
using Xunit;

// Stand-in for the save prompt screen (menu screen 3), whose script is not in the project: it
// records what MenuController tells it.
public class SavePromptScreen : MonoBehaviour
{
	public bool shown;
	public void Activate() { shown = true; }
	public void Deactivate() { shown = false; }
}

// Jobs 2, 3, 4, 5 and 13: the main menu (MenuController with its screens), the new-game screen,
// the options, the 3D GUIButton main menu (MainMenuGUI) and the pause menu in the Game scene.
public class MenuTests
{
	// ---- scene building (as the engine's scene file would: strings empty, fields set)

	static Component Inspect(Component c)
	{
		for (System.Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if (f.FieldType == typeof(string) && f.GetValue(c) == null)
					f.SetValue(c, "");
		return c;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		Component c = go.AddComponent(typeof(T));
		return (T)(c is MonoBehaviour ? Inspect(c) : c);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static GUITexture Tex(GameObject parent, string name, Rect inset)
	{
		GUITexture t = Add<GUITexture>(Child(parent, name));
		t.pixelInset = inset;
		return t;
	}

	// A menu button 80x30 px at (x, y) (from the bottom left) that sends message to target.
	static Button Btn(GameObject parent, string name, GameObject target, string message, float x, float y)
	{
		GameObject go = Child(parent, name);
		Button b = Add<Button>(go);
		b.buttonName = name;
		b.message = message;
		b.messageTarget = target;
		Rect r = new Rect(x, y, 80, 30);
		b.imgUp = Tex(go, name + "Up", r);
		b.imgDown = Tex(go, name + "Down", r);
		b.imgGrey = Tex(go, name + "Grey", r);
		return b;
	}

	static Vector2 Centre(Button b) { return new Vector2(b.activeAreaRect.x + 40, b.activeAreaRect.y + 15); }

	static void Tap(Button b) { Host.Tap(Centre(b)); }

	class Menu
	{
		public MenuController MC;
		public MainMenu Main;
		public NewGameMenu New;
		public Options Opt;
		public SavePromptScreen Prompt;
		public Button NewGame, Continue, Options, Credits, Shop, Zombie, Movies, Quit;
		public Button Story, Bosses, Survival, Info, Back, Easy, Medium, Hard, Style, Return, ReturnToMain;
		public Button[] Boss = new Button[5];
		public Slider Sound, Music;
		public AudioSource Tune;
		public AudioController AC;
	}

	// The menu under root: MenuController with its four screens (main menu, new game, options,
	// save prompt); in the main menu scene, also the fader, the sounds and the music.
	static Menu BuildMenu(GameObject root, bool startMenu)
	{
		Menu m = new Menu();
		m.MC = Add<MenuController>(root);
		m.MC.startMenu = startMenu;
		m.MC.MoM = Add<MoveOMaticGUIMenu>(root);
		GameObject faderGO = Child(root, "Fader");
		Add<GUITexture>(faderGO);
		m.MC.fader = Add<Fader>(faderGO);

		// screen 0: main menu
		GameObject main = Child(root, "MainMenu");
		m.Main = Add<MainMenu>(main);
		m.Main.MenuController = m.MC;
		m.Main.buttons = Add<ButtonProcessor>(main);
		m.Main.mouse = Add<MouseControl>(main);
		m.NewGame = Btn(main, "NewGame", main, "NewGame", 20, 250);
		m.Continue = Btn(main, "Continue", main, "Resume", 20, 210);
		m.Options = Btn(main, "Options", main, "SpawnOptionsMenu", 20, 170);
		m.Credits = Btn(main, "Credits", main, "Credits", 20, 130);
		m.Shop = Btn(main, "OpenFeint", main, "", 20, 90);
		m.Zombie = Btn(main, "Zombie", main, "PlayZombieSurvival", 20, 50);
		m.Movies = Btn(main, "Movies", main, "PlayAllMovies", 20, 10);
		m.Quit = Btn(main, "Quit", main, "QuitGame", 380, 10);
		m.Main.buttons.buttonArray = new[] { m.NewGame, m.Continue, m.Options, m.Credits, m.Shop, m.Zombie, m.Movies, m.Quit };
		m.Main.mouse.buttonArray = m.Main.buttons.buttonArray;
		m.Main.allMovies = Child(main, "AllMovies");
		m.Main.OpenFeintStuff = Child(main, "OpenFeintStuff");
		m.Main.MainMenuGO = main;
		m.Main.zombieSurvivalButton = m.Zombie;
		m.Main.playMovieButton = m.Movies;
		m.Main.shop = m.Shop;
		m.Main.OpenFeintButton = m.Shop;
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
		m.Story = Btn(ng, "Story", ng, "ShowDifficulty", 130, 250);
		m.Bosses = Btn(ng, "Bosses", ng, "ShowBossTrials", 130, 210);
		m.Survival = Btn(ng, "Survival", ng, "PlaySurvival", 130, 170);
		Button zombie = Btn(ng, "ZombieSurvival", ng, "PlayZombieSurvival", 130, 130);
		m.Info = Btn(ng, "Info", ng, "Info", 130, 90);
		m.Back = Btn(ng, "Back", ng, "Back", 130, 50);
		m.New.buttons.buttonArray = new[] { m.Story, m.Bosses, m.Survival, zombie, m.Info, m.Back };
		m.New.mouse.buttonArray = m.New.buttons.buttonArray;
		m.New.survivalButton = m.Survival;
		m.New.MoviePlayer = Add<MoviePlayer>(Child(ng, "MoviePlayer"));
		m.New.difficultyFoldout = Child(ng, "DifficultyFoldout");
		m.New.difficultyButtons = Add<ButtonProcessor>(m.New.difficultyFoldout);
		m.Easy = Btn(m.New.difficultyFoldout, "Easy", ng, "PlayEasy", 20, 250);
		m.Medium = Btn(m.New.difficultyFoldout, "Medium", ng, "PlayMedium", 20, 210);
		m.Hard = Btn(m.New.difficultyFoldout, "Hard", ng, "PlayHard", 20, 170);
		m.New.difficultyButtons.buttonArray = new[] { m.Easy, m.Medium, m.Hard };
		m.New.bossFoldout = Child(ng, "BossFoldout");
		m.New.bossButtons = Add<ButtonProcessor>(m.New.bossFoldout);
		for (int i = 0; i < 5; i++)
		{
			m.Boss[i] = Btn(m.New.bossFoldout, "Boss" + (i + 1), ng, "Boss" + (i + 1), 20, 250 - 40 * i);
			m.Boss[i].isGrey = true;
		}
		m.New.bossButtons.buttonArray = m.Boss;
		m.New.bossIButtons = m.Boss;
		Add<UnlockBossButtons>(ng).bossButtons = m.Boss;
		LevelSelectorAndGodModeButtons levels = Add<LevelSelectorAndGodModeButtons>(ng);
		levels.NewLevelScript = m.New;
		levels.buttons = m.New.buttons;

		// screen 2: options
		GameObject opt = Child(root, "Options");
		m.Opt = Add<Options>(opt);
		m.Opt.MenuController = m.MC;
		m.Opt.buttons = Add<ButtonProcessor>(opt);
		m.Opt.mouse = Add<MouseControl>(opt);
		m.Style = Btn(opt, "Style", opt, "ToggleStyle", 250, 250);
		m.ReturnToMain = Btn(opt, "ReturnToMainMenu", opt, "ReturnToMainMenu", 250, 90);
		m.Return = Btn(opt, "Return", opt, "Return", 250, 50);
		m.Opt.buttons.buttonArray = new[] { m.Style, m.ReturnToMain, m.Return };
		m.Opt.mouse.buttonArray = m.Opt.buttons.buttonArray;
		m.Opt.sliders = Add<SliderProcessor>(opt);
		m.Sound = SliderAt(opt, "Sound", "PrefsSound", 170);
		m.Music = SliderAt(opt, "Music", "PrefsMusic", 130);
		m.Sound.message = "ReInitializeAllAudioControllers";
		m.Sound.messageTarget = opt;
		m.Opt.sliders.sliderArray = new[] { m.Sound, m.Music };
		m.Opt.hider = Child(opt, "Hider");

		// screen 3: save prompt
		GameObject prompt = Child(root, "SavePrompt");
		m.Prompt = Add<SavePromptScreen>(prompt);

		m.MC.screens = new[] { main, ng, opt, prompt };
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
		s.minPos = 250;
		s.maxPos = 350;
		s.img = Tex(go, name + "Knob", new Rect(350, y, 20, 30));
		return s;
	}

	static Menu M;

	// The MainMenu scene: menu, camera fader, sounds and the music (its tune plays on awake).
	static void RegisterMainMenu()
	{
		Host.RegisterScene("MainMenu", () =>
		{
			GameObject root = new GameObject("Menu");
			M = BuildMenu(root, true);
			GameObject sounds = new GameObject("MenuAudio");
			Add<AudioSource>(sounds);
			M.AC = Add<AudioController>(sounds);
			M.AC.sound[0] = (AudioClip)Resources.Load("Sounds/click", typeof(AudioClip));
			M.MC.AC = M.AC;
			GameObject music = new GameObject("Music");
			music.tag = "MusicController";
			M.Tune = Add<AudioSource>(music);
			M.Tune.clip = (AudioClip)Resources.Load("Music/Menu", typeof(AudioClip));
			M.Tune.loop = true;
			Add<MusicController>(music);
		});
		GameObject fadeOut = Host.Prefab("FadeOut");
		fadeOut.AddComponent(typeof(GUITexture));
		Inspect(fadeOut.AddComponent(typeof(FadeFromBlackGUITextureAndDestroyGameObject)));
		Host.RegisterResource("ALL/GUI/FadeOut", fadeOut);
	}

	static void StartMainMenu(bool fullVersion)
	{
		Host.Reset();
		if (fullVersion)
			PlayerPrefs.SetInt("Full Version", 1);
		RegisterMainMenu();
		Host.LoadScene("MainMenu");
		Host.Step();
	}

	static bool Shows(ButtonProcessor screen) { return Host.RunUntil(() => screen.inputOK, 5); }

	// ---- the 3D main menu (MainMenuGUI): seven screens of GUIButtons (80x30 px areas)

	static GameObject[] GUIScreens;
	static AudioSource GUITune;

	static GameObject GUIBtn(GameObject screen, GameObject target, string name, float x, float y)
	{
		GameObject go = Child(screen, name);
		GUIButton b = Add<GUIButton>(go);
		b.target = target;
		b.area = new Rect(x, y, 80, 30);
		b.pressObj = Child(go, name + "Press");
		b.upObj = Child(go, name + "Up");
		return go;
	}

	static void TapGUI(float x, float y) { Host.Tap(new Vector2(x + 40, y + 15)); }

	static void RegisterGUIMenu()
	{
		Host.RegisterScene("MainMenu", () =>
		{
			GameObject root = new GameObject("GUIMenu");
			GameObject[] sc = GUIScreens = new GameObject[7];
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
			gui.resume = sc[0].transform.Find("Resume").gameObject;
			GUIBtn(sc[6], root, "Movies", 120, 250);
			GUIBtn(sc[6], root, "Zombies", 120, 210);
			string[] mode = { "Story", "Survival", "Boss", "Back", "Credits" };
			for (int i = 0; i < mode.Length; i++)
				GUIBtn(sc[1], root, mode[i], 220, 250 - 40 * i);
			GUIBtn(sc[2], root, "Return", 20, 20);
			GUIBtn(sc[3], root, "Yes", 120, 20);
			GUIBtn(sc[3], root, "No", 220, 20);
			sc[3].SetActiveRecursively(false);
			string[] story = { "Easy", "Meduim", "Hard" };
			for (int i = 0; i < story.Length; i++)
				GUIBtn(sc[4], root, story[i], 320, 250 - 40 * i);
			for (int i = 0; i < 5; i++)
				GUIBtn(sc[5], root, "Boss" + (i + 1), 320, 250 - 40 * i);
			gui.freeVersion = Child(root, "FreeVersion");
			gui.freeVersion.active = false;
			GameObject cam = new GameObject("Main Camera");
			gui.cam = Add<Camera>(cam);
			Add<GUITexture>(cam);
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

	static GameScene.Objects StartPausedGame(bool fullVersion)
	{
		Host.Reset();
		if (fullVersion)
			PlayerPrefs.SetInt("Full Version", 1);
		PlayerPrefs.SetInt("Difficulty", 1);
		PlayerPrefs.SetInt("PrefsAimAbsolute", 1);
		GameScene.Register();
		GameObject prefab = Host.Prefab("PauseMenuGroup");
		BuildMenu(prefab, true);
		Host.RegisterResource(GameScene.PauseMenuPath, prefab);
		Host.LoadScene("Game");
		GameScene.Objects s = GameScene.Current;
		Host.Step();
		Assert.True(Host.RunUntil(() => !s.Pause.deactivated, 30));
		Host.Tap(new Vector2(780, 460));
		Assert.True(s.Pause.on);
		Assert.Equal(0f, Time.timeScale);
		Host.Step();
		return s;
	}

	static T InPauseMenu<T>(GameScene.Objects s, string screen) where T : Component
	{
		return (T)s.Pause.mM.transform.Find(screen).gameObject.GetComponent(typeof(T));
	}

	// ---- jobs

	[Fact]
	public void Job2_MainMenuGreysContinueGoesToNewGameAndBackAndLeavesForCredits()
	{
		StartMainMenu(true);
		Assert.True(M.Tune.isPlaying);
		Assert.True(M.Continue.isGrey);
		Tap(M.Continue);
		Host.Run(2);
		Assert.Equal("MainMenu", Host.LoadedLevel);

		Tap(M.NewGame);
		Assert.True(M.AC.audio.isPlaying);
		Assert.True(Shows(M.New.buttons));
		Assert.False(M.Main.buttons.inputOK);
		Assert.Equal(-1f, M.MC.transform.position.x, 3);

		Tap(M.Back);
		Assert.True(Shows(M.Main.buttons));
		Assert.False(M.New.buttons.inputOK);
		Assert.Equal(0f, M.MC.transform.position.x, 3);

		Tap(M.Credits);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Credits", 10));
		Assert.False(M.Tune.isPlaying);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job3_NewGameStoryOnMediumPlaysTutorialAndIntroThenLoadsGame()
	{
		StartMainMenu(true);
		Tap(M.NewGame);
		Assert.True(Shows(M.New.buttons));
		Tap(M.Story);
		Assert.True(Shows(M.New.difficultyButtons));
		Tap(M.Medium);

		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Game", 20));
		Assert.Equal(1, PlayerPrefs.GetInt("Difficulty"));
		Assert.Equal(1, PlayerPrefs.GetInt("tutorialDone"));
		Assert.Equal(new[] { "tutorial.m4v", "/sdcard/data/battlebears1/videos/cutScene01_FINAL.mp4" }, Host.MoviesPlayed);
		Assert.False(PlayerPrefs.HasKey("BossBattle"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job4_OptionsSaveAimStyleAndSoundVolumeThenReturn()
	{
		StartMainMenu(true);
		Tap(M.Options);
		Assert.True(Shows(M.Opt.buttons));
		Assert.Equal(1f, M.MC.transform.position.y, 3);

		Tap(M.Style);
		Assert.Equal(1, PlayerPrefs.GetInt("PrefsAimAbsolute"));

		// Drag the sound knob 60 px to the left: 40 %.
		Host.SetTouches(new Touch(0, new Vector2(360, 185), TouchPhase.Began, Vector2.zero, 1));
		Host.Step();
		Host.SetTouches(new Touch(0, new Vector2(300, 185), TouchPhase.Moved, new Vector2(-60, 0), 1));
		Host.Step();
		Host.SetTouches(new Touch(0, new Vector2(300, 185), TouchPhase.Ended, Vector2.zero, 1));
		Host.Step();
		Assert.Equal(40, PlayerPrefs.GetInt("PrefsSound"));
		Assert.Equal(0.4f, M.AC.audio.volume, 3);

		Tap(M.Return);
		Assert.True(Shows(M.Main.buttons));
		Assert.False(M.Opt.buttons.inputOK);
		Assert.Equal(0f, M.MC.transform.position.y, 3);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job5_GUIButtonMenuPlayStoryHardLoadsGame()
	{
		Host.Reset();
		PlayerPrefs.SetInt("Full Version", 1);
		RegisterGUIMenu();
		Host.LoadScene("MainMenu");
		Host.Step();

		TapGUI(20, 210);	// Resume, greyed without a save
		Host.Run(1);
		TapGUI(20, 250);	// Play
		Assert.True(Host.RunUntil(() => GUIScreens[1].transform.position.x == 400, 2));
		Assert.Equal(1252f, GUIScreens[0].transform.position.x);
		TapGUI(220, 250);	// Story
		Assert.True(Host.RunUntil(() => GUIScreens[4].transform.position.x == 455, 2));
		TapGUI(320, 170);	// Hard

		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Game", 10));
		Assert.Equal(new[] { "Game" }, Host.LevelsLoaded.ToArray());
		Assert.Equal(2, PlayerPrefs.GetInt("Difficulty"));
		Assert.Equal(1, PlayerPrefs.GetInt("IntroMovie"));
		Assert.False(GUITune.isPlaying);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job13_PauseStopsTimeAndOptionsReturnsToMainMenu()
	{
		GameScene.Objects s = StartPausedGame(true);
		Tap(InPauseMenu<MainMenu>(s, "MainMenu").buttons.buttonArray[2]);	// Options
		Options options = InPauseMenu<Options>(s, "Options");
		Assert.True(Shows(options.buttons));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(options.hider);

		Tap(options.buttons.buttonArray[1]);	// Return to main menu
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 10));
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Errors);
	}

	// ---- faults in the rules these jobs rest on

	[Fact]
	public void Faults_GUIMenuBoss3StartsAtStage3()
	{
		Host.Reset();
		PlayerPrefs.SetInt("Full Version", 1);
		RegisterGUIMenu();
		Host.LoadScene("MainMenu");
		Host.Step();
		TapGUI(20, 250);	// Play
		Host.Run(0.5f);
		TapGUI(220, 170);	// Boss
		Host.Run(0.5f);
		TapGUI(320, 170);	// Boss3
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Game", 10));
		Assert.Equal(2, PlayerPrefs.GetInt("StartAtStage"));
		Assert.Equal(1, PlayerPrefs.GetInt("BossBattle"));
	}

	[Fact]
	public void Faults_FreeBuildPauseMenuResumeClosesTheMenu()
	{
		GameScene.Objects s = StartPausedGame(false);
		Tap(InPauseMenu<MainMenu>(s, "MainMenu").buttons.buttonArray[1]);	// Resume
		Assert.True(Host.RunUntil(() => !s.Pause.on && Time.timeScale == 1f, 3));
		Assert.False(s.Pause.mM);
	}

	[Fact]
	public void Faults_TappingTheSoundSliderWithoutDragKeepsTheVolume()
	{
		Host.Reset();
		PlayerPrefs.SetInt("PrefsSound", 70);
		RegisterMainMenu();
		Host.LoadScene("MainMenu");
		Host.Step();
		Tap(M.Options);
		Assert.True(Shows(M.Opt.buttons));
		Host.Tap(new Vector2(M.Sound.img.pixelInset.x + 10, 185));
		Host.Step();
		Assert.Equal(70, PlayerPrefs.GetInt("PrefsSound"));
		Assert.Equal(0.7f, M.AC.audio.volume, 3);
	}

	[Fact]
	public void Faults_FreeBuildNewGameFromPauseMenuRestartsARunningGame()
	{
		GameScene.Objects s = StartPausedGame(false);
		Tap(InPauseMenu<MainMenu>(s, "MainMenu").buttons.buttonArray[0]);	// New Game
		Assert.True(Host.RunUntil(() => Host.LevelsLoaded.Contains("Game"), 10));
		Host.Step();
		Assert.Equal(1f, Time.timeScale);
	}
}
