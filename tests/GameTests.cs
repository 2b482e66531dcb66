using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 6, 8, 9, 10, 12: the Game scene (tests/GameScene.cs) run on the frame loop, driven by touches.
public class GameTests
{
	// The full build as the menus leave it for a story game: absolute aiming, so a touch fires at the crosshair.
	static void StoryPrefs(int enemiesPerWave)
	{
		Host.Reset();
		PlayerPrefs.SetInt("Full Version", 1);
		PlayerPrefs.SetInt("Difficulty", 1);
		PlayerPrefs.SetInt("PrefsAimAbsolute", 1);
		PlayerPrefs.SetInt("DualTouch", 0);
		PlayerPrefs.SetInt("StartNumEnemies", enemiesPerWave);
	}

	// A boss for the stage flow only (the bosses themselves are job 11's): its battle is over after 6 s.
	public class TestBoss : BOSS
	{
		public override System.Collections.IEnumerator StartBossBattle() { yield return new WaitForSeconds(6); }
	}

	static void RegisterBosses()
	{
		foreach (string name in GameScene.BossPrefabNames)
		{
			GameObject boss = Host.Prefab(name);
			boss.AddComponent(typeof(TestBoss));
			Host.RegisterResource("Bosses/" + name, boss);
		}
	}

	static List<EnemyController> Enemies()
	{
		return Object.FindObjectsOfType(typeof(EnemyController)).Cast<EnemyController>().Where(e => e && !e.dead).ToList();
	}

	// Holds a finger where the crosshair (128 px, 50 px above the finger) puts the shot on the enemy's body.
	internal static bool ShootDown(EnemyController e)
	{
		return Host.RunUntil(() =>
		{
			if (!e || e.dead)
				return true;
			Vector2 p = GameScene.ScreenPoint(e.collisionItems[0].transform.position);
			Host.SetTouches(new Touch(0, new Vector2(p.x, p.y - 114), TouchPhase.Moved, Vector2.zero, 1));
			return false;
		}, 10);
	}

	static string Banner() { return GameScene.Current.IntroText.guiText.text; }

	[Fact]
	public void Job6_WavesSpawnWalkAttackAreKilledAndLeadToTheNextStage()
	{
		StoryPrefs(2);
		GameScene.Register(s => s.GC.numWaves = new[] { 0, 2, 2, 2, 2, 2 });
		RegisterBosses();
		Host.LoadScene("Game");
		GameController gc = GameScene.Current.GC;

		Assert.True(Host.RunUntil(() => gc.numSpawned == 1, 10));
		Assert.Equal("STAGE 1 - WAVE 1", Banner());
		Vector3 spawned = Enemies()[0].transform.position;
		Assert.Contains(GameScene.Current.Level.spawnpoints.Take(2), p => p.position == spawned);

		// They walk up to the sandbags and hurt the player.
		Assert.True(Host.RunUntil(() => GameScene.Current.Avatar.health < 100, 30));
		List<EnemyController> enemies = Enemies();
		Assert.Equal(2, enemies.Count);
		Assert.All(enemies, e => Assert.True(e.arrived && (e.transform.position - spawned).magnitude > 40));
		int weighted = enemies.Sum(e => e.speedbear ? 2 : 1);
		foreach (EnemyController e in enemies)
			Assert.True(ShootDown(e));
		Assert.Equal("" + weighted, GameScene.Current.Kills.guiText.text);

		// All dead: the wave ends (saved), the boss wave comes and then stage 2 with its weapons.
		Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("SaveWave") == 1, 10));
		Assert.True(Host.RunUntil(() => Host.LevelsLoaded.Contains("ClearHack"), 30));
		Assert.True(PlayerPrefs.HasKey("Boss1Unlocked"));
		// Stage 2 opens with the buy menu.
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Game" && GameScene.Current.GC.stage == 2 && Menu(), 40));
		Assert.True(PlayerPrefs.HasKey("Weapon2Unlocked") && PlayerPrefs.HasKey("Weapon6Unlocked"));
		Assert.Empty(Host.Errors);
	}

	static BuyMenu Menu() { return (BuyMenu)Object.FindObjectsOfType(typeof(BuyMenu)).FirstOrDefault(); }

	static void Drag(Vector2 from, Vector2 to)
	{
		Host.SetTouches(new Touch(0, from, TouchPhase.Began, Vector2.zero, 1));
		Host.Step();
		Host.SetTouches(new Touch(0, to, TouchPhase.Moved, to - from, 1));
		Host.Step();
		Host.SetTouches(new Touch(0, to, TouchPhase.Ended, Vector2.zero, 1));
		Host.Step();
	}

	[Fact]
	public void Job8_BuyMenuGradesRestocksChoosesSecondaryAndStartsTheNextWave()
	{
		StoryPrefs(0);
		PlayerPrefs.SetInt("Weapon2Unlocked", 1);	// the bearzooka, from an earlier game
		GameScene.Register();
		Host.LoadScene("Game");
		WeaponController wc = GameScene.Current.WC;

		// Wave 1 (no enemies) ends; the buy menu opens with the grade for no hits.
		Assert.True(Host.RunUntil(() => Menu() && Menu().inputOK, 20));
		BuyMenu bm = Menu();
		Assert.Equal("LCD21", bm.textTop.texture.name);

		// Left: down to the crossbow's restock.
		Host.Tap(new Vector2(45, 40));
		Host.Run(1.5f);
		Assert.Equal(new[] { 36f, 15f, 51f }, bm.displays.Select(d => d.targetVal));

		// Next: the right scroller offers the crossbow; the flamethrower below it is greyed, so a tap stays.
		Host.Tap(new Vector2(400, 26));
		Host.Run(1.5f);
		Assert.Equal(1, wc.secondaryWeapon);
		Host.Tap(new Vector2(755, 40));
		Host.Run(1.5f);
		Assert.True(bm.rightScroller.itemGrey[1]);
		Assert.Equal(1, wc.secondaryWeapon);
		// A drag two items down reaches the unlocked bearzooka.
		Drag(new Vector2(755, 150), new Vector2(755, 150 + 2 * 0.15f * 480));
		Host.Run(1.5f);
		Assert.Equal(2, wc.secondaryWeapon);

		// Next again: the crossbow ammo is restocked, the menu closes and wave 2 starts.
		Host.Tap(new Vector2(300, 26));
		Assert.True(Host.RunUntil(() => !bm && Banner() == "STAGE 1 - WAVE 2", 10));
		Assert.Equal(45, wc.ammoAmount[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("BuyMenuLastItem"));
		Assert.Empty(Host.Errors);
	}

	static bool KillAll()
	{
		foreach (EnemyController e in Enemies())
			if (!ShootDown(e))
				return false;
		return true;
	}

	// Buy menu: restock the crossbow, keep it as the secondary weapon, close.
	static void BuyCrossbowAmmo()
	{
		Assert.True(Host.RunUntil(() => Menu() && Menu().inputOK, 20));
		Host.Tap(new Vector2(45, 40));
		Host.Run(1.5f);
		Host.Tap(new Vector2(400, 26));
		Host.Run(1.5f);
		Host.Tap(new Vector2(300, 26));
		Assert.True(Host.RunUntil(() => !Menu(), 10));
	}

	[Fact]
	public void Job9_AutosaveAfterEachWaveAndContinueResumesStageWaveWeaponsAmmoAndHealth()
	{
		StoryPrefs(1);
		GameScene.Register();
		Host.LoadScene("Game");

		// Wave 1: the bear hurts the player before it is shot; the wave is saved.
		Assert.True(Host.RunUntil(() => GameScene.Current.Avatar.health < 100, 30));
		Assert.True(KillAll());
		Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("SaveWave") == 1, 10));
		Assert.True(PlayerPrefs.HasKey("SaveGameExists"));
		BuyCrossbowAmmo();
		Assert.Equal(45, GameScene.Current.WC.ammoAmount[1]);
		Assert.True(Host.RunUntil(() => Enemies().Count == 1, 10));
		Assert.True(KillAll());
		Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("SaveWave") == 2, 10));
		int health = GameScene.Current.Avatar.health;
		Assert.True(health < 100);

		// Continue (the main menu loads Game again): stage 1, wave 3, with the saved weapons, ammo and health.
		Host.LoadScene("Game");
		GameScene.Objects s = GameScene.Current;
		Assert.True(Host.RunUntil(() => Menu(), 20));
		Assert.Equal(1, s.GC.stage);
		Assert.Equal(3, s.GC.wave);
		Assert.Equal(health, s.Avatar.health);
		Assert.Equal(45, s.WC.ammoAmount[1]);
		Assert.Equal(1, s.WC.secondaryWeapon);
		Assert.True(PlayerPrefs.HasKey("Weapon1Unlocked"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job10_ZombieSurvivalHasNoBossesFogAndEndsWithScoresAndTheEndScreen()
	{
		StoryPrefs(0);
		PlayerPrefs.SetInt("UnlockSurvivalMode", 1);
		PlayerPrefs.SetInt("Survival", 1);
		PlayerPrefs.SetInt("Zombie", 1);
		GameScene.Register(s => s.GC.numWavesSurvival = 1);
		Host.LoadScene("Game");
		GameController gc = GameScene.Current.GC;

		// One wave a stage here: stage 1 ends without a boss, stage 2 opens with the buy menu.
		Assert.True(Host.RunUntil(() => gc.stage == 2 && Menu() && Menu().inputOK, 30));
		Assert.True(gc.survivalMode);
		Assert.False(gc.inBossBattle);
		Assert.True(PlayerPrefs.HasKey("Weapon2Unlocked") && PlayerPrefs.HasKey("Weapon6Unlocked"));
		Assert.True(RenderSettings.fog);
		Assert.Equal(0.002f, RenderSettings.fogDensity, 4);

		// Zombies come; one is shot, the others hug the player to death.
		PlayerPrefs.SetInt("StartNumEnemies", 3);
		Host.Tap(new Vector2(400, 26));
		Host.Run(1.5f);
		Host.Tap(new Vector2(300, 26));
		Assert.True(Host.RunUntil(() => Enemies().Count == 1, 20));
		Assert.StartsWith("ZombieSurvival", Enemies()[0].name);
		int score = Enemies()[0].speedbear ? 2 : 1;
		Assert.True(KillAll());
		Assert.True(Host.RunUntil(() => GameScene.Current.Avatar.dead, 60));

		// The scores go to the leaderboard object and the end screen shows until a tap.
		Assert.True(Host.RunUntil(() => Object.FindObjectsOfType(typeof(endScreenController)).Length == 1, 10));
		endScreenController es = (endScreenController)Object.FindObjectsOfType(typeof(endScreenController))[0];
		float accuracy = Mathf.Min(1f, (float)gc.totalNumHits / gc.totalNumShotsFired);
		Assert.Equal(new[] { "SubmitScore " + score, "SubmitScore2 " + (score * accuracy + gc.totalNumHeadshots), "SubmitScore3 " + gc.totalNumHeadshots }, GameScene.Current.Leaderboard.Calls);
		Assert.Equal("" + score, es.numKilled.text);
		Assert.Contains(Host.MoviesPlayed, m => m.EndsWith("Zombies_loss.mp4"));
		Host.Run(4);
		Host.Tap(new Vector2(400, 240));
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 10));
		Assert.False(PlayerPrefs.HasKey("SaveGameExists"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job12_LosingLeavesStatsARestartPointAndTheDeathMovieWinningUnlocksSurvival()
	{
		StoryPrefs(3);
		GameScene.Register();
		RegisterBosses();
		Host.LoadScene("Game");

		// Lost: three bears hug the player to death.
		Assert.True(Host.RunUntil(() => GameScene.Current.Avatar.dead, 60));
		Assert.Equal("Hugged to Death!", Banner());
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 20));
		Assert.Equal(3 + 5, PlayerPrefs.GetInt("StatsNumSpawned"));
		Assert.Equal(new[] { 1, 1, 0, 100 }, new[] { "SaveGameExists", "SaveStage", "SaveWave", "SaveHealth" }.Select(PlayerPrefs.GetInt));
		Assert.Contains(Host.MoviesPlayed, m => m.EndsWith("end_loss.mp4"));

		// Won: continued before the boss of the last stage.
		PlayerPrefs.SetInt("SaveStage", 5);
		PlayerPrefs.SetInt("SaveWave", 4);
		Host.LoadScene("Game");
		Assert.True(Host.RunUntil(() => Banner() == "GAME COMPLETE", 30));
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 20));
		Assert.True(PlayerPrefs.HasKey("Boss5Unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockSurvivalMode"));
		Assert.EndsWith("cutScene06_FINAL.mp4", Host.MoviesPlayed.Last());
		Assert.False(PlayerPrefs.HasKey("SaveGameExists"));
		Assert.Empty(Host.Errors);
	}

	// Rule (job 12): winning adds the last wave's statistics once. Continued before the last boss; with
	// dual-touch relative aiming a tap fires.
	[Fact]
	public void WinningCountsTheLastWavesShotsOnce()
	{
		StoryPrefs(0);
		MenuTests.Given("SaveGameExists=1 SaveStage=5 SaveWave=4 SaveHealth=100 PrefsAimAbsolute=0 DualTouch=1");
		GameScene.Register();
		RegisterBosses();
		Host.LoadScene("Game");
		GameController gc = GameScene.Current.GC;
		Assert.True(Host.RunUntil(() => gc.inBossBattle, 40));
		for (int i = 0; i < 3; i++)
		{
			Host.Tap(new Vector2(400, 200));
			Host.Run(1);
		}
		int shots = gc.numShotsFired;
		Assert.True(Host.RunUntil(() => Banner() == "GAME COMPLETE", 10));
		Assert.True(shots > 0);
		Assert.Equal(shots, PlayerPrefs.GetInt("StatsNumShotsFired"));
	}

	// Rule: the buy menu opens on the item restocked last time (here the pot of gold, item 9 on the left).
	[Fact]
	public void BuyMenuOpensOnTheLastRestockedItem()
	{
		StoryPrefs(0);
		for (int i = 1; i <= 8; i++)
			PlayerPrefs.SetInt("Weapon" + i + "Unlocked", 1);
		GameScene.Register();
		Host.LoadScene("Game");

		Assert.True(Host.RunUntil(() => Menu() && Menu().inputOK, 20));
		for (int i = 0; i < 3; i++)
		{
			Drag(new Vector2(45, 100), new Vector2(45, 100 + 3 * 0.15f * 480));
			Host.Run(1.5f);
		}
		Assert.Equal(4, Menu().phaseSelection[0]);
		Host.Tap(new Vector2(400, 26));
		Host.Run(1.5f);
		Host.Tap(new Vector2(300, 26));
		Assert.True(Host.RunUntil(() => !Menu(), 10));

		Assert.True(Host.RunUntil(() => Menu() && Menu().inputOK, 20));
		Assert.Equal(3, GameScene.Current.GC.wave);
		Assert.Equal(4, Menu().phaseSelection[0]);
		Assert.Empty(Host.Errors);
	}

	// Rule (job 6): an enemy whose path crosses a gap in the ground (a trench under a waypoint's line) still gets
	// its waypoints and walks up to the player.
	[Fact]
	public void EnemyWalksAcrossAGapInTheGround()
	{
		StoryPrefs(1);
		GameScene.Register();
		GameObject land = Host.Prefab("LandscapeStage1");
		foreach (float z in new[] { -176f, 28f })	// ground before and after a trench from z -52 to -44
		{
			GameObject ground = GameScene.Child(land, "Ground", new Vector3(0, -0.5f, z));
			ground.tag = "Level";
			ground.layer = GameScene.LevelLayer;
			ground.transform.localScale = new Vector3(400, 1, z < 0 ? 248 : 144);
			ground.AddComponent(typeof(BoxCollider));
		}
		Host.RegisterResource("Landscapes/LandscapeStage1", land);
		Host.LoadScene("Game");
		Assert.True(Host.RunUntil(() => Enemies().Count == 1 && Enemies()[0].arrived, 30));
		Assert.Empty(Host.Errors);
	}

	// Rule (job 6): a sideways giant hit for the first time turns to the player from its first waypoint, however
	// far along its sideways path it is.
	[Fact]
	public void GiantHitLateOnItsSidewaysPathTurnsToThePlayer()
	{
		StoryPrefs(1);	// a bear keeps the wave (and the giant) going
		GameScene.Register();
		Host.LoadScene("Game");
		Host.Step();
		GameScene.Current.GC.SpawnGiantEnemy(true);
		EnemyController giant = Enemies().Single(e => e.name == "Giant(Clone)");
		Assert.True(Host.RunUntil(() => giant.currentTargetWaypoint == 4, 20));
		giant.collisionItems[0].SendMessage("Hit", Vector3.zero);	// the message of a rifle shot's hit
		Host.Run(0.5f);
		Assert.True(giant && !giant.arrived);
		Assert.Equal(0, giant.currentTargetWaypoint);
		Assert.Empty(Host.Errors);
	}
}
