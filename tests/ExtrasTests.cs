using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 14, 15, 18 and 20: the movies menu, the credits and shop page, the debug tools and the back key.
public class ExtrasTests
{
	// ---- scene building (as the engine's scene file would: strings empty, fields set)

	static T Add<T>(GameObject go) where T : Component
	{
		Component c = go.AddComponent(typeof(T));
		if (c is MonoBehaviour)
			for (System.Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (f.FieldType == typeof(string) && f.GetValue(c) == null)
						f.SetValue(c, "");
		return (T)c;
	}

	static Fader NewFader()
	{
		GameObject go = new GameObject("Fader");
		Add<GUITexture>(go);
		return Add<Fader>(go);
	}

	// A menu button 80x30 px at (x, y) (from the bottom left) that sends message to target.
	static Button Btn(string name, GameObject target, string message, float x, float y)
	{
		GameObject go = new GameObject(name);
		Button b = Add<Button>(go);
		b.buttonName = name;
		b.message = message;
		b.messageTarget = target;
		b.imgUp = Add<GUITexture>(new GameObject(name + "Up"));
		b.imgUp.pixelInset = new Rect(x, y, 80, 30);
		return b;
	}

	static void Click(Button b) { Host.ClickMouse(new Vector3(b.imgUp.pixelInset.x + 40, b.imgUp.pixelInset.y + 15, 0)); }

	static readonly string[] LossMovies = { "end_loss", "BearberShop_loss", "Bearzerker_loss", "Marecraft_loss", "Colbear_loss", "Colbear_loss2", "Zombies_loss" };
	const string Videos = "/sdcard/data/battlebears1/videos/";

	// Job 14 (full build): the movies menu greys unwatched movies, plays the chosen one and all loss movies
	// in turn as .mp4 files through the MoviePlayer prefab on the device player, and Back returns to the
	// main menu.
	[Fact]
	public void MoviesMenuPlaysWatchedAndLossMoviesAndGoesBack()
	{
		Host.Reset();
		Host.RegisterScene("Boot", () => { });
		Host.RegisterScene("MainMenu", () => { });
		PlayerPrefs.SetInt("Full Version", 1);
		PlayerPrefs.SetInt("cutScene01_FINAL.mp4", 1);
		PlayerPrefs.SetInt("LoseCutScenes.mp4", 1);
		PlayerPrefs.SetInt("tutorial.mp4", 1);
		GameObject prefab = Host.Prefab("MoviePlayer");
		Add<MoviePlayer>(prefab);
		Button seen = null, unseen = null, loss = null, back = null, tutorial = null;
		Host.RegisterScene("CutScenes", () =>
		{
			GameObject menu = new GameObject("Menu");
			MovieMenuInit init = Add<MovieMenuInit>(menu);
			init.fader = NewFader();
			GameObject audio = new GameObject("Audio");
			Add<AudioSource>(audio);
			init.AC = Add<AudioController>(audio);
			init.moviePlayerPrefab = prefab;
			GameObject tut = new GameObject("Tutorial");
			Add<TutorialController>(tut);
			seen = Btn("cutScene01_FINAL.mp4", menu, "Play", 20, 200);
			unseen = Btn("cutScene02_FINAL.mp4", menu, "Play", 120, 200);
			loss = Btn("LoseCutScenes.mp4", menu, "PlayLoss", 220, 200);
			tutorial = Btn("tutorial.mp4", tut, "StartUp", 320, 200);
			back = Btn("Back", menu, "Back", 20, 20);
			init.MovieButtons = Add<MouseControl>(new GameObject("MovieButtons"));
			init.MovieButtons.buttonArray = new[] { seen, unseen, loss, tutorial };
			init.BackButton = Add<MouseControl>(new GameObject("BackButton"));
			init.BackButton.buttonArray = new[] { back };
		});
		Host.LoadScene("CutScenes");
		Host.Step();
		Assert.False(seen.isGrey);
		Assert.True(unseen.isGrey);

		Click(unseen);
		Host.Run(0.5f);
		Assert.Empty(Host.MoviesPlayed);
		Click(seen);
		Host.Run(0.5f);
		Assert.Equal(new[] { Videos + "cutScene01_FINAL.mp4" }, Host.MoviesPlayed);
		Click(loss);
		Host.Run(0.5f);
		Click(tutorial);
		Host.Run(0.5f);
		Assert.Equal(System.Array.ConvertAll(LossMovies, m => Videos + m + ".mp4"), Host.MoviesPlayed.GetRange(1, 7));
		Assert.Equal("tutorial.m4v", Host.MoviesPlayed[8]);

		Click(back);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 5));
		Assert.Empty(Host.Errors);
	}

	class CreditsScene
	{
		public CreditsScroller Scroller;
		public Texture[] Store = new Texture[4];
	}

	// The Credits scene: links 120x40 px in content space (y from the top of a 480 px page, plus the scroll).
	static CreditsScene RegisterCredits()
	{
		CreditsScene s = new CreditsScene();
		for (int i = 0; i < 4; i++)
		{
			s.Store[i] = new Texture2D(1, 1);
			Host.RegisterResource("Store/Store_" + (i + 1), s.Store[i]);
		}
		Host.RegisterScene("MainMenu", () => { });
		Host.RegisterScene("Credits", () =>
		{
			GameObject root = new GameObject("Credits");
			CreditsScroller c = Add<CreditsScroller>(root);
			s.Scroller = c;
			c.fader = NewFader();
			GameObject music = new GameObject("Music");
			Add<AudioSource>(music);
			c.MC = Add<MusicController>(music);
			c.MC.music = new[] { "Music/Credits", "Music/Store" };
			c.audioSource = Add<AudioSource>(root);
			c.screenHeightFactor = 1f / 480;
			for (int i = 0; i < 4; i++)
				c.panel[i] = Add<GUITexture>(new GameObject("Panel" + i));
			c.FBCredit = new Rect(40, 300, 120, 40);
			c.TWCredit = new Rect(40, 380, 120, 40);
			c.SHRTShop = new Rect(200, 300, 120, 40);
			c.SDShop = new Rect(200, 380, 120, 40);
			c.BBTShop = new Rect(200, 220, 120, 40);
			Add<GUIText>(new GameObject("StatusText"));
		});
		return s;
	}

	// The shop page is reached with the store manager made (by the Bootloader, as in StoreTests).
	static void ShopPage()
	{
		StoreTests.RegisterBootloader();
		Host.LoadScene("Bootloader");
		Host.Step();
		PlayerPrefs.SetInt("Shop", 1);
		Host.LoadScene("Credits");
	}

	// Content y of a link -> screen y of a finger on it at scroll 0.
	static Vector2 OnLink(float x, float contentY) { return new Vector2(x, 480 - contentY); }

	static void Drag(float x, float fromY, float toY)
	{
		Host.SetTouches(new Touch(0, new Vector2(x, fromY), TouchPhase.Began, Vector2.zero, 1));
		Host.Step();
		for (int i = 1; i <= 4; i++)
		{
			Host.SetTouches(new Touch(0, new Vector2(x, fromY + (toY - fromY) * i / 4), TouchPhase.Moved, Vector2.zero, 1));
			Host.Step();
		}
		Host.SetTouches(new Touch(0, new Vector2(x, toY), TouchPhase.Ended, Vector2.zero, 1));
		Host.Step();
	}

	// Job 15: credits links open their URLs, a drag scrolls, the close button returns to the main
	// menu; with Shop=1 the store page shows and its links open the store.
	[Fact]
	public void CreditsLinksScrollCloseAndStorePage()
	{
		Host.Reset();
		CreditsScene s = RegisterCredits();
		Host.LoadScene("Credits");
		Assert.True(Host.RunUntil(() => s.Scroller.on, 5));

		Host.Tap(OnLink(100, 320));
		Host.Tap(OnLink(100, 400));
		Assert.Equal(new[] { "http://www.facebook.com/examplegame", "http://www.twitter.com/examplegame" }, Host.OpenedURLs);

		Drag(300, 40, 200);
		Assert.True(s.Scroller.transform.position.y > 0.3f);

		Host.Tap(new Vector2(440, 300));
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 5));

		ShopPage();
		Assert.True(Host.RunUntil(() => s.Scroller.on, 5));
		Assert.Same(s.Store[0], s.Scroller.panel[0].texture);
		Host.Tap(OnLink(250, 320));
		Assert.Equal("http://store.example/store", Host.OpenedURLs[2]);

		Host.RegisterScene("Browser", () => { Add<LaunchBrowser>(new GameObject("Browser")); });
		Host.LoadScene("Browser");
		Host.Run(3.2f);
		Assert.Equal("http://www.studio.example/avastyepiratescum/", Host.OpenedURLs[3]);
		Assert.Empty(Host.Errors);
	}

	// Credits rules: a quick tap on a link does not fling the page, and an upward drag that ends on a
	// link scrolls without opening it.
	[Fact]
	public void CreditsTapDoesNotFlingAndSwipeDoesNotOpenLinks()
	{
		Host.Reset();
		CreditsScene s = RegisterCredits();
		Host.LoadScene("Credits");
		Assert.True(Host.RunUntil(() => s.Scroller.on, 5));

		Host.Tap(OnLink(100, 400));
		Host.Run(1);
		Assert.Equal(0f, s.Scroller.transform.position.y);

		Drag(100, 80, 200);
		Host.Run(1);
		Assert.Single(Host.OpenedURLs);
		Assert.True(s.Scroller.transform.position.y > 0.2f);
	}

	// Jobs 15 and 16: the shop page shows the store's status; a tap on the upgrade panel starts the
	// purchase, which the unpaid store refuses; an approved one succeeds and returns to the main menu.
	[Fact]
	public void ShopPageUpgradePanelStartsThePurchase()
	{
		Host.Reset();
		StoreInterface.approveNextPurchase = false;
		CreditsScene s = RegisterCredits();
		ShopPage();
		Assert.True(Host.RunUntil(() => s.Scroller.on, 5));
		GUIText status = GameObject.Find("StatusText").guiText;
		Assert.Equal("Continue the Adventure!", status.text);
		Host.Tap(OnLink(250, 240));
		Assert.StartsWith("Connecting to\nApple Store", status.text);
		Host.Run(4);
		Assert.Equal("Transaction Error", status.text);

		StoreInterface.approveNextPurchase = true;
		Host.Tap(OnLink(250, 240));
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 4));
		Assert.Equal("Success!", status.text);
		Assert.False(PlayerPrefs.HasKey("Full Version"));
		Assert.Empty(Host.Errors);
	}

	static DEBUGMenu DebugScene()
	{
		DEBUGMenu menu = null;
		Host.RegisterScene("DEBUG", () => { menu = Add<DEBUGMenu>(new GameObject("DEBUG")); });
		Host.LoadScene("DEBUG");
		Host.Step();
		return menu;
	}

	static void ClickGUI(float x, float y)
	{
		Host.ClickGUI(new Vector2(x, y));
		Host.Step();
	}

	// Job 18: the debug menu's buttons pick weapon 3, stage 2, unlock all, skip to boss and god mode,
	// and Start Game runs the game with them (DEBUG_Starter keeps the menu's stage).
	[Fact]
	public void DebugMenuStartsTheGameWithItsChoices()
	{
		Host.Reset();
		PlayerPrefs.SetInt("Full Version", 1);
		GameScene.Register(g => { g.GC.debug.on = true; g.GC.debug.forceStage = true; g.GC.debug.startStage = 3; });
		DebugScene();
		ClickGUI(120, 30);
		ClickGUI(120, 30);
		ClickGUI(360, 30);
		ClickGUI(120, 90);
		ClickGUI(120, 150);
		ClickGUI(360, 150);
		ClickGUI(360, 290);

		Assert.Equal("Game", Host.LoadedLevel);
		Assert.Equal(3, PlayerPrefs.GetInt("DebugStartWithWeapon"));
		Assert.Equal(1, PlayerPrefs.GetInt("Weapon9Unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("Boss5Unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockSurvivalMode"));
		Host.Run(1);
		GameScene.Objects g2 = GameScene.Current;
		Assert.True(g2.GC.debug.ready);
		Assert.Equal(1, PlayerPrefs.GetInt("StartAtStage"));
		Assert.Equal(3, g2.WC.secondaryWeapon);
		Assert.Equal(2, g2.GC.stage);
		g2.Avatar.ModifyHealthBy(-50);
		Assert.Equal(100, g2.Avatar.health);
	}

	// Debug menu rules: the weapon button cycles through all nine weapons and back to 1; Flush
	// deletes every pref; Main Menu loads the main menu.
	[Fact]
	public void DebugMenuCyclesAllWeaponsFlushesAndGoesToMainMenu()
	{
		Host.Reset();
		DEBUGMenu menu = DebugScene();
		for (int i = 0; i < 9; i++)
			ClickGUI(120, 30);
		Assert.Equal(1, menu.w2);
		Assert.Empty(Host.Errors);

		PlayerPrefs.SetInt("SaveGameExists", 1);
		ClickGUI(360, 90);
		Assert.False(PlayerPrefs.HasKey("SaveGameExists"));
		ClickGUI(120, 290);
		Assert.Equal("MainMenu", Host.LoadedLevel);
	}

	// Job 18: Force Stage 5 and Skip to Boss: after the last boss the game is won, once.
	[Fact]
	public void DebugMenuSkipToTheLastBossWinsTheGame()
	{
		Host.Reset();
		PlayerPrefs.SetInt("Full Version", 1);
		GameScene.Register();
		GameObject boss = Host.Prefab("Boss");
		boss.AddComponent(typeof(GameTests.TestBoss));
		Host.RegisterResource("Bosses/" + GameScene.BossPrefabNames[4], boss);
		DebugScene();
		for (int i = 0; i < 4; i++)
			ClickGUI(360, 30);
		ClickGUI(120, 150);
		ClickGUI(360, 290);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 60));
		Assert.Single(Host.MoviesPlayed, m => m.EndsWith("cutScene06_FINAL.mp4"));
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockSurvivalMode"));
		Assert.Empty(Host.Errors);
	}

	// Job 18: a stage chosen in the debug menu (Force Stage 4) or by DEBUG_Starter (startStage 1) starts the
	// story at that stage's first wave with the weapons unlocked up to it; the key is used once.
	[Theory]
	[InlineData(3, -1, 4)]
	[InlineData(0, 1, 2)]
	public void ChosenStageStartsTheStoryThere(int forceStageClicks, int starterStage, int stage)
	{
		Host.Reset();
		PlayerPrefs.SetInt("Full Version", 1);
		GameScene.Register(g => { g.GC.debug.on = g.GC.debug.forceStage = starterStage >= 0; g.GC.debug.startStage = starterStage; });
		if (forceStageClicks == 0)
			Host.LoadScene("Game");
		else
		{
			DebugScene();
			for (int i = 0; i < forceStageClicks; i++)
				ClickGUI(360, 30);
			ClickGUI(360, 290);
		}
		Assert.True(Host.RunUntil(() => GameScene.Current.GC.wave == 1, 30));
		Assert.Equal(stage, GameScene.Current.GC.stage);
		Assert.False(PlayerPrefs.HasKey("StartAtStage"));
		Assert.True(PlayerPrefs.HasKey("Weapon2Unlocked"));
		Assert.Equal(stage == 4, PlayerPrefs.HasKey("Weapon4Unlocked"));
		Assert.False(PlayerPrefs.HasKey("Weapon5Unlocked"));
		Assert.Empty(Host.Errors);
	}

	// Job 18: DEBUG_Starter set to no secondary weapon (0) starts the game without one.
	[Fact]
	public void DebugStarterWithNoSecondaryWeaponStartsTheGame()
	{
		Host.Reset();
		PlayerPrefs.SetInt("Full Version", 1);
		GameScene.Register(g => { g.GC.debug.on = g.GC.debug.forceSecondaryWeapon = true; g.GC.debug.secondaryWeapon = 0; });
		Host.LoadScene("Game");
		Assert.True(Host.RunUntil(() => GameScene.Current.GC.wave == 1, 30));
		Assert.Equal(0, GameScene.Current.WC.secondaryWeapon);
		Assert.Empty(Host.Errors);
	}

	// Job 20: the back key (Escape) quits, also after a level load.
	[Fact]
	public void BackKeyQuits()
	{
		Host.Reset();
		Host.RegisterScene("MainMenu", () => { });
		Host.Build(() => { Add<QuitCheck>(new GameObject("QuitCheck")); });
		Host.Step();
		Host.LoadScene("MainMenu");
		Host.Step();
		Assert.False(Host.QuitRequested);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(Host.QuitRequested);
	}
}
