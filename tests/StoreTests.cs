using System.IO;
using UnityEngine;
using Xunit;

// Jobs 16 (upgrade purchase), 17 (free build) and 19 (extras check), and the rules they rest on.
public class StoreTests
{
	const string Product = "net.obmelor.battlebears1free.upgrade";

	// The Bootloader scene: one object whose StoreManager field holds the store manager prefab
	// (StoreManager + BuyMenuManager, with its own status text).
	internal static void RegisterBootloader()
	{
		GameObject store = Host.Prefab("StoreManager");
		store.AddComponent(typeof(StoreManager));
		BuyMenuManager bmm = (BuyMenuManager)store.AddComponent(typeof(BuyMenuManager));
		bmm.statusText = (GUIText)store.AddComponent(typeof(GUIText));
		Host.RegisterScene("Bootloader", () => ((Bootloader)new GameObject("Bootloader").AddComponent(typeof(Bootloader))).StoreManager = store);
	}

	// The ad: root with Advertisement, the ad picture and text ("Advertisement") sliding in from the
	// right along the bottom of the screen, and the buy icon.
	static GameObject AdPrefab()
	{
		GameObject root = Host.Prefab("Advertisement");
		GameObject pic = new GameObject("Advertisement");
		pic.transform.parent = root.transform;
		pic.transform.position = new Vector3(1, 0, 0);
		((GUITexture)pic.AddComponent(typeof(GUITexture))).pixelInset = new Rect(0, 0, 360, 100);
		pic.AddComponent(typeof(GUIText));
		GameObject icon = new GameObject("BuyIcon");
		icon.transform.parent = root.transform;
		((GUITexture)icon.AddComponent(typeof(GUITexture))).pixelInset = new Rect(380, 10, 90, 60);
		Advertisement ad = (Advertisement)root.AddComponent(typeof(Advertisement));
		ad.adGameObject = pic;
		ad.buyIconGameObject = icon;
		ad.buyIconGUIText = (GUIText)icon.AddComponent(typeof(GUIText));
		return root;
	}

	static BuyMenuManager Store()
	{
		return (BuyMenuManager)GameObject.Find("StoreManager(Clone)").GetComponent(typeof(BuyMenuManager));
	}

	// Job 16: the store starts from the Bootloader, says when payments are not allowed, and a tap on the
	// upgrade ad connects and ends in the store's error; only an approved purchase succeeds.
	[Fact]
	public void UpgradePurchaseFromTheAd()
	{
		Host.Reset();
		StoreInterface.approveNextPurchase = false;
		StoreInterface.canMakePayments = false;
		RegisterBootloader();
		Host.LoadScene("Bootloader");
		Host.Run(1.5f);
		Assert.Equal("Need permissions\n to purchase.", Store().statusText.text);
		StoreInterface.canMakePayments = true;

		GameObject adPrefab = AdPrefab();
		Random.InitState(2);	// the ad picks its set at random: this seed gives the upgrade ad
		Host.Build(() => Object.Instantiate(adPrefab));
		Host.Run(0.2f);
		GameObject ad = GameObject.Find("Advertisement(Clone)");
		Assert.Equal("UPGRADE!", ((Advertisement)ad.GetComponent(typeof(Advertisement))).buyIconGUIText.text);
		ad.SendMessage("EnableAd");
		Host.Run(1);
		Host.Tap(new Vector2(100, 50));
		Assert.StartsWith("Connecting to", Store().statusText.text);
		Host.Run(4);
		Assert.Equal("Transaction Error", Store().statusText.text);
		Assert.False(PlayerPrefs.HasKey("downloadedCampaigns"));

		StoreInterface.approveNextPurchase = true;
		ad.SendMessage("EnableAd");
		Host.Step();
		Host.Tap(new Vector2(420, 40));
		BuyMenuManager store = Store();
		Host.Run(4);
		Assert.Equal("Success!", store.statusText.text);
		Assert.Equal(Product, PlayerPrefs.GetString("downloadedCampaigns"));
		Assert.Equal(1, PlayerPrefs.GetInt("BattleBearsZombies"));
		Assert.False(PlayerPrefs.HasKey("Full Version"));
		Assert.Null(GameObject.Find("StoreManager(Clone)"));
		Assert.Empty(Host.Errors);
	}

	// The Advertisement scene: LeaveTheAds with six screens, the fade, Buy (shown) and Continue (shown
	// after 5 s) touch buttons and the intro text.
	static void RegisterAdvertisementScene()
	{
		Host.RegisterScene("Advertisement", () =>
		{
			GameObject go = new GameObject("LeaveTheAds");
			LeaveTheAds leave = (LeaveTheAds)go.AddComponent(typeof(LeaveTheAds));
			for (int i = 0; i < 6; i++)
			{
				leave.screen[i] = new GameObject("Screen" + i);
				leave.screen[i].active = false;
			}
			leave.Fade = new GameObject("Fade");
			leave.Fade.active = false;
			leave.introText = new GameObject("IntroText");
			leave.introText.active = false;
			leave.Buttons[0] = TouchButton("Buy", go, new Rect(20, 20, 150, 60));
			leave.Buttons[1] = TouchButton("Continue", go, new Rect(310, 20, 150, 60));
			leave.Buttons[1].SetActiveRecursively(false);
		});
		Host.RegisterScene("Credits", () => { });
	}

	static GameObject TouchButton(string name, GameObject target, Rect area)
	{
		GameObject b = new GameObject(name);
		GameObject press = new GameObject(name + "Press");
		press.transform.parent = b.transform;
		GameObject up = new GameObject(name + "Up");
		up.transform.parent = b.transform;
		GUIButton gb = (GUIButton)b.AddComponent(typeof(GUIButton));
		gb.target = target;
		gb.area = area;
		gb.pressObj = press;
		gb.upObj = up;
		return b;
	}

	// Job 17: in the free build (survival) the Advertisement scene follows a wave; its Continue works only
	// once it shows after 5 s and returns to Game, Buy opens the shop page; ClearHack goes back to Game.
	[Fact]
	public void FreeBuildAdvertisementScene()
	{
		Host.Reset();
		PlayerPrefs.SetInt("StartNumEnemies", 0);
		GameScene.Register();
		RegisterAdvertisementScene();
		Host.LoadScene("Game");
		Assert.True(GameScene.Current.GC.survivalMode);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Advertisement", 30));
		Host.Run(1);
		Host.Tap(new Vector2(380, 50));
		Host.Run(2);
		Assert.Equal("Advertisement", Host.LoadedLevel);
		Host.Run(3);
		Assert.True(GameObject.Find("IntroText").active);
		Host.Tap(new Vector2(380, 50));
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Game", 2));

		Host.LoadScene("Advertisement");
		Host.Tap(new Vector2(80, 50));
		Host.Step();
		Assert.Equal("Credits", Host.LoadedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("Shop"));

		Host.LoadScene("ClearHack");
		Host.Step();
		Assert.Equal("Game", Host.LoadedLevel);
		Assert.Empty(Host.Errors);
	}

	// Job 17, the lite build's countdown (the Game scene's controller set to the lite game): 2 minutes
	// shown as m:ss, the huge wave at 40 s left, the giant at 22 s, and the game lost at 4 s.
	[Fact]
	public void LiteCountdownEndsTheGame()
	{
		Host.Reset();
		PlayerPrefs.SetInt("DebugGodMode", 1);	// the player does not shoot: god mode keeps him alive
		LiteDisplayWavetime lite = null;
		GameScene.Register(s =>
		{
			s.GC.fullVersion = false;
			GameObject go = new GameObject("WaveTime");
			go.AddComponent(typeof(GUIText));
			lite = (LiteDisplayWavetime)go.AddComponent(typeof(LiteDisplayWavetime));
			lite.GC = s.GC;
		});
		Host.LoadScene("Game");
		Host.Step();
		Assert.Equal("2:00", lite.guiText.text);
		Host.Run(30.5f);
		Assert.Equal("1:29", lite.guiText.text);
		Assert.False(lite.hugeWaveStarted);
		GameController gc = GameScene.Current.GC;
		Assert.True(Host.RunUntil(() => lite.hugeWaveStarted, 50));
		Assert.Equal(0.9f, gc.spawnRate);
		Assert.True(Host.RunUntil(() => lite.giantStarted, 20));
		Assert.True(Host.RunUntil(() => lite.complete, 20));
		Assert.True(gc.pauseSpawning && !GameScene.Current.Avatar.dead);
		Assert.Empty(Host.Errors);
	}

	// The licence flag ("Full Version") decides the free build's branches: a boss trial button with its
	// boss beaten opens only in the full build, and after the Bearzerker loss movie (played as the game
	// plays it) only the free build moves on to the Credits scene.
	[Fact]
	public void LicenceFlagDecidesBossTrialsAndFreeMovieExit()
	{
		foreach (bool full in new[] { false, true })
		{
			Host.Reset();
			if (full)
				PlayerPrefs.SetInt("Full Version", 1);
			PlayerPrefs.SetInt("Boss1Unlocked", 1);
			Button boss1 = null;
			MoviePlayer player = null;
			Host.RegisterScene("NewGame", () =>
			{
				GameObject go = new GameObject("Boss1");
				boss1 = (Button)go.AddComponent(typeof(Button));
				boss1.imgUp = (GUITexture)new GameObject("Up").AddComponent(typeof(GUITexture));
				boss1.imgDown = (GUITexture)new GameObject("Down").AddComponent(typeof(GUITexture));
				boss1.imgGrey = (GUITexture)new GameObject("Grey").AddComponent(typeof(GUITexture));
				boss1.isGrey = true;
				((UnlockBossButtons)new GameObject("Unlock").AddComponent(typeof(UnlockBossButtons))).bossButtons[0] = boss1;
				player = (MoviePlayer)new GameObject("MoviePlayer").AddComponent(typeof(MoviePlayer));
			});
			Host.RegisterScene("Credits", () => { });
			Host.LoadScene("NewGame");
			Host.Step();
			Assert.Equal(!full, boss1.isGrey);
			player.StartCoroutine(player.PlayMovie("Bearzerker_loss.mp4"));
			Host.Run(1.5f);
			Assert.Equal(full ? "NewGame" : "Credits", Host.LoadedLevel);
			Assert.Empty(Host.Errors);
		}
	}

	// The extras check's scene: _FileIO and its "get the extras" screen.
	static GameObject BuildExtrasCheck()
	{
		GameObject screen = new GameObject("GetExtras");
		screen.active = false;
		((_FileIO)new GameObject("FileIO").AddComponent(typeof(_FileIO))).screen = screen;
		return screen;
	}

	// Job 19: without the movie pack's files (at fixed device paths) the screen asking for them shows,
	// and a touch opens the market link and quits; with them the main menu loads.
	[Fact]
	public void ExtrasMissingTouchOpensMarketAndQuitsPresentLoadsMainMenu()
	{
		Host.Reset();
		Assert.False(File.Exists("/sdcard/BattleBears/Zombies/BearberShop_intro.3gp"));
		GameObject screen = null;
		Host.RegisterScene("Extras", () => screen = BuildExtrasCheck());
		Host.LoadScene("Extras");
		Host.Run(0.5f);
		Assert.True(screen.active);
		Assert.False(Host.QuitRequested);
		Host.Tap(new Vector2(240, 160));
		Assert.Contains("market://search?q=com.obmelor.BattleBearsExtras", Host.OpenedURLs);
		Assert.True(Host.QuitRequested);
		Assert.Empty(Host.LevelsLoaded);

		// With the movie pack's files in place the main menu loads.
		string dir = "/sdcard/BattleBears/Zombies/";
		bool made = !Directory.Exists("/sdcard");
		string[] names = { "BearberShop_intro", "BearberShop_loss", "Bearzerker_intro", "Bearzerker_loss", "Marecraft_intro", "Marecraft_loss",
			"Colbear_intro", "Colbear_loss", "Colbear_loss2", "Zombies_intro", "Zombies_loss", "cutScene01_FINAL", "cutScene02_FINAL",
			"cutScene03_FINAL", "cutScene04_FINAL", "cutScene05_FINAL", "cutScene06_FINAL", "tutorial", "end_loss", "Flamethrower_intro" };
		try
		{
			Directory.CreateDirectory(dir);
			foreach (string name in names)
				File.WriteAllText(dir + name + ".3gp", "");
			Host.Step();
			Assert.Equal("MainMenu", Host.LoadedLevel);
		}
		finally
		{
			foreach (string name in names)
				File.Delete(dir + name + ".3gp");
			if (made)
				Directory.Delete("/sdcard", true);
		}
	}
}
