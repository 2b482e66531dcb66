using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static GameScene;
using Xunit;

// Job 11: the five bosses in the Game scene's objects (tests/GameScene.cs). The boss prefabs are built here as
// their prefab files would be: the boss script on the root, its animated model (tagged "Enemy") and the
// damage-taker colliders (layer 8) below it.
public class BossTests
{
	// Stage order of the bosses (1 Bearbershop, 2 Bearzerker, 3 Marecraft, 4 Colbear, 5 Zombieland).

	static AnimationClip Clip(string name, float length)
	{
		AnimationClip c = new AnimationClip();
		c.name = name;
		c.length = length;
		return c;
	}

	static Animation Anim(GameObject go, params (string name, float length)[] clips)
	{
		Animation a = (Animation)go.AddComponent(typeof(Animation));
		foreach (var c in clips)
			a.AddClip(Clip(c.name, c.length), c.name);
		a.clip = Clip("default", 1);
		a.playAutomatically = false;
		return a;
	}

	// A damage-taker collider on layer 8 under an object tagged "Enemy" (the weapons' raycast rule).
	static GameObject Part(GameObject parent, string name, Vector3 localPos, float radius)
	{
		GameObject part = Child(parent, name, localPos);
		part.layer = GameScene.EnemyLayer;
		((SphereCollider)part.AddComponent(typeof(SphereCollider))).radius = radius;
		return part;
	}

	static AudioController Audio(GameObject go)
	{
		go.AddComponent(typeof(AudioSource));
		return (AudioController)go.AddComponent(typeof(AudioController));
	}

	// Stage 1: four Bearbershop bears pop out of holes on the ground and send sound waves; any gun hurts them.
	static GameObject Bearbershop()
	{
		GameObject wave = Host.Prefab("SoundWave");
		wave.AddComponent(typeof(ParticleEmitter));
		wave.AddComponent(typeof(Renderer));
		wave.AddComponent(typeof(ParticleShot));

		GameObject root = Host.Prefab("BossBearbershop");
		BOSSBearbershop b = (BOSSBearbershop)root.AddComponent(typeof(BOSSBearbershop));
		b.soundWaveParticlePrefab = wave;
		AnimationClip[] clips = { Clip("idle", 1), Clip("attack", 2.5f), Clip("cane-spin", 1), Clip("death", 1), Clip("hole-down", 1), Clip("hole-up", 1), Clip("injury", 0.5f) };
		for (int i = 0; i < 4; i++)
		{
			GameObject bear = Child(root, "Bear" + i, new Vector3(-30 + i * 20, -10, -70));
			bear.tag = "Enemy";
			Animation a = (Animation)bear.AddComponent(typeof(Animation));
			foreach (AnimationClip c in clips)
				a.AddClip(c, c.name);
			a.clip = clips[5];
			a.playAutomatically = false;
			b.bossAC[i] = Audio(bear);
			RelayMessagePlusArg relay = (RelayMessagePlusArg)bear.AddComponent(typeof(RelayMessagePlusArg));
			relay.target = root;
			relay.message = "HurtPlayer";
			relay.val = i;
			DamageTakerBearbershop dt = (DamageTakerBearbershop)Part(bear, "Body", new Vector3(0, 2, 0), 2).AddComponent(typeof(DamageTakerBearbershop));
			dt.bossScript = b;
			dt.id = i;
			b.boss[i] = bear;
			b.spawnArea[i] = new Rect(-40, -90, 80, 30);
		}
		Inspect(b);
		return root;
	}

	// Stage 3: Marecraft, five poses behind a carrier sphere, launches unicorns; the sphere and then the hull take hits.
	static GameObject Marecraft()
	{
		GameObject uni = Host.Prefab("Unicorn");
		uni.tag = "Enemy";
		uni.AddComponent(typeof(Animation));
		UnicornScript us = (UnicornScript)uni.AddComponent(typeof(UnicornScript));
		us.AC = Audio(uni);
		us.anims = new[] { Clip("fly", 3) };
		Part(uni, "Body", Vector3.zero, 1).AddComponent(typeof(DamageTakerUnicorn));

		GameObject root = Host.Prefab("BossMarecraft");
		BOSSMarecraft b = (BOSSMarecraft)root.AddComponent(typeof(BOSSMarecraft));
		b.unicornPrefab = uni;
		GameObject carrier = Child(root, "Marecraft", new Vector3(0, 15, -80));
		carrier.tag = "Enemy";
		for (int i = 0; i < 5; i++)
		{
			b.bossState[i] = Child(carrier, "Pose" + i, Vector3.zero);
			b.bossState[i].AddComponent(typeof(Renderer));
		}
		GameObject sphere = Part(carrier, "Sphere", Vector3.zero, 20);
		sphere.AddComponent(typeof(Renderer));
		((DamageTakerMarecraftCarrierSphere)sphere.AddComponent(typeof(DamageTakerMarecraftCarrierSphere))).boss = b;
		DamageTakerMarecraftCarrierSphere hull = (DamageTakerMarecraftCarrierSphere)Part(carrier, "Hull", Vector3.zero, 16).AddComponent(typeof(DamageTakerMarecraftCarrierSphere));
		hull.boss = b;
		hull.isSphere = false;
		return root;
	}

	// Stage 4: Colbear stomps, slaps and crushes (a relay on its model sends HurtPlayer); the laser hurts the part that is open.
	static GameObject Colbear()
	{
		GameObject root = Host.Prefab("BossColbear");
		BOSSColbear b = (BOSSColbear)root.AddComponent(typeof(BOSSColbear));
		b.AC = Audio(root);
		GameObject model = Child(root, "Colbear", new Vector3(0, 0, -90));
		model.tag = "Enemy";
		b.boss = model;
		Anim(model, ("idle", 3), ("slap", 4.5f), ("crush", 4), ("stompL", 4), ("stompR", 4), ("pickup", 2), ("injury", 1));
		b.animIdle = "idle"; b.animHandSlap = "slap"; b.animHandCrush = "crush"; b.animLeftStomp = "stompL"; b.animRightStomp = "stompR"; b.animPickup = "pickup";
		b.animHandInjury = b.animLeftInjury = b.animMouthInjury = b.animRightInjury = b.animSlapInjury = "injury";
		b.animEIdle = "E-idle"; b.animEHandSlap = "E-slap"; b.animEHandInjury = "E-injury"; b.animEHandCrush = "E-crush"; b.animEMouthInjury = "E-injury"; b.animEPickup = "E-pickup";
		km relay = (km)model.AddComponent(typeof(km));
		relay.target = root;
		relay.message = "HurtPlayer";
		DamageTakerColbear DT(string name, Vector3 pos, float r, string hitAnim)
		{
			DamageTakerColbear dt = (DamageTakerColbear)Inspect(Part(model, name, pos, r).AddComponent(typeof(DamageTakerColbear)));
			dt.bossScript = b;
			dt.hitAnimation = hitAnim;
			return dt;
		}
		b.DTLeftFoot = DT("LeftFoot", new Vector3(-12, 2, 0), 3, "injury");
		b.DTRightFoot = DT("RightFoot", new Vector3(12, 2, 0), 3, "injury");
		b.DTHandSlap = DT("HandSlap", new Vector3(-15, 12, 5), 3, "injury");
		b.DTHand = DT("Hand", new Vector3(15, 12, 5), 3, "injury");
		b.DTLeftEye = DT("LeftEye", new Vector3(-4, 30, 0), 2, "");
		b.DTRightEye = DT("RightEye", new Vector3(4, 30, 0), 2, "");
		b.DTMouth = DT("Mouth", new Vector3(0, 25, 0), 2, "");
		return root;
	}

	// Stage 5: Zombieland sends a horde of zombies from its spawn points (a short horde, set in its inspector).
	static GameObject Zombieland()
	{
		GameObject root = Host.Prefab("BossZombieland");
		BOSSZombieland z = (BOSSZombieland)root.AddComponent(typeof(BOSSZombieland));
		z.enemyPrefabs = new[] { GameScene.Enemy("Zombie1", false), GameScene.Enemy("Zombie2", false) };
		z.spawnpoints = new Transform[4];
		for (int i = 0; i < 4; i++)
			z.spawnpoints[i] = Child(root, "SpawnPoint" + i, new Vector3(-15 + i * 10, 0, -50)).transform;
		z.waveLengthNumEnemies = 3;
		return root;
	}

	// Stage 4's landscape plays Colbear's arena clips alongside him.
	static GameObject ColbearLandscape()
	{
		GameObject land = Host.Prefab(GameScene.StagePrefabNames[3]);
		land.AddComponent(typeof(Animation));
		GameObject ground = Child(land, "Ground", new Vector3(0, -0.5f, -100));
		ground.tag = "Level";
		ground.layer = GameScene.LevelLayer;
		ground.transform.localScale = new Vector3(400, 1, 400);
		ground.AddComponent(typeof(BoxCollider));
		return land;
	}

	// The full build continuing a story game saved before that stage's boss wave (full health, the scene's ammo).
	static void StoryBossWave(int stage, GameObject bossPrefab, int difficulty = 1)
	{
		Host.Reset();
		PlayerPrefs.SetInt("Full Version", 1);
		PlayerPrefs.SetInt("PrefsAimAbsolute", 1);
		PlayerPrefs.SetInt("DualTouch", 0);
		PlayerPrefs.SetInt("SaveGameExists", 1);
		PlayerPrefs.SetInt("SaveStage", stage);
		PlayerPrefs.SetInt("SaveWave", 4);
		PlayerPrefs.SetInt("SaveDifficulty", difficulty);
		PlayerPrefs.SetInt("SaveHealth", 100);
		PlayerPrefs.SetInt("SaveSecondaryWeapon", 1);
		int[] amount = { 9999, 30, 10, 6, 3, 200, 20, 300, 100, 40, 0, 0 }, clip = { 99, 6, 1, 1, 1, 50, 1, 30, 100, 8, 0, 0 };
		for (int i = 0; i < amount.Length; i++)
		{
			PlayerPrefs.SetInt("SaveAmmoAmount" + i, amount[i]);
			PlayerPrefs.SetInt("SaveAmmoClip" + i, clip[i]);
		}
		GameScene.Register(s =>
		{
			GameScene.Laser(s);
		});
		Host.RegisterResource("Landscapes/" + GameScene.StagePrefabNames[3], ColbearLandscape());
		Host.RegisterResource("Bosses/" + GameScene.BossPrefabNames[stage - 1], bossPrefab);
		Host.LoadScene("Game");
	}

	// Where the player aims at each boss: a part that takes hits now (null: nothing to aim at).
	static Vector3? Target(BOSS boss)
	{
		switch (boss)
		{
			case BOSSBearbershop b:
				for (int i = 0; i < 4; i++)
					if (b.bossUp[i] && !b.bossDead[i])
						return b.boss[i].transform.Find("Body").position;
				return null;
			case BOSSMarecraft m:
				Transform sphere = m.transform.Find("Marecraft/Sphere");
				return (sphere ? sphere : m.transform.Find("Marecraft/Hull")).position;
			case BOSSColbear c:
				DamageTakerColbear open = new[] { c.DTLeftFoot, c.DTRightFoot, c.DTHandSlap, c.DTHand, c.DTLeftEye, c.DTRightEye, c.DTMouth }.FirstOrDefault(d => d.on);
				return (open ? open : c.DTMouth).transform.position;
			default:
				EnemyController e = UnityEngine.Object.FindObjectsOfType(typeof(EnemyController)).Cast<EnemyController>().FirstOrDefault(x => x && !x.dead);
				return e ? e.collisionItems[0].transform.position : (Vector3?)null;
		}
	}

	// Stage 2: Bearzerker throws huggables from its hands; the slingshot hurts it.
	static GameObject Bearzerker()
	{
		GameObject hug = Host.Prefab("Huggable");
		hug.tag = "Enemy";
		GameObject hugModel = Child(hug, "HuggableProjectile", Vector3.zero);
		Anim(hugModel).clip = Clip("spin", 1);
		GameObject hugPart = Part(hug, "Collider", Vector3.zero, 1);
		hugPart.AddComponent(typeof(DamageTakerHuggableProjectile));

		GameObject root = Host.Prefab("BossBearzerker");
		BOSSBearzerker b = (BOSSBearzerker)root.AddComponent(typeof(BOSSBearzerker));
		GameObject model = Child(root, "Bearzerker", new Vector3(0, 0, -60));
		model.tag = "Enemy";
		Anim(model, ("idle", 2), ("Toss", 2.5f), ("Toss2", 2.5f), ("Injury", 0.5f), ("Happy", 1));
		((BOSSBearzerkerLaunchHelper)model.AddComponent(typeof(BOSSBearzerkerLaunchHelper))).boss = b;
		b.myRenderer = (Renderer)model.AddComponent(typeof(Renderer));
		b.boss = model;
		b.hand = Child(model, "Hand", new Vector3(5, 10, 0)).transform;
		b.hand2 = Child(model, "Hand2", new Vector3(-5, 10, 0)).transform;
		b.huggableProjectile = hug;
		((DamageTakerBearzerker)Part(model, "Body", new Vector3(0, 8, 0), 6).AddComponent(typeof(DamageTakerBearzerker))).boss = b;
		return root;
	}

	// The full build entered as a boss trial (the new-game menu's boss buttons), absolute aiming so a
	// touch fires at the crosshair 50 px above the finger.
	static void BossTrial(int stage, GameObject bossPrefab)
	{
		Host.Reset();
		PlayerPrefs.SetInt("Full Version", 1);
		PlayerPrefs.SetInt("Difficulty", 1);
		PlayerPrefs.SetInt("PrefsAimAbsolute", 1);
		PlayerPrefs.SetInt("DualTouch", 0);
		PlayerPrefs.SetInt("StartAtStage", stage - 1);
		PlayerPrefs.SetInt("BossBattle", 1);
		GameScene.Register();
		Host.RegisterResource("Bosses/" + GameScene.BossPrefabNames[stage - 1], bossPrefab);
		Host.LoadScene("Game");
	}

	// Holds a finger so that the crosshair centre (128 px, 50 px above the finger) is on the point.
	static void HoldAt(Vector3 p)
	{
		Vector2 s = GameScene.ScreenPoint(p);
		Host.SetTouches(new Touch(0, new Vector2(s.x, s.y - 114), TouchPhase.Moved, Vector2.zero, 1));
	}

	// Frames with a finger held on the part of the boss that takes hits, until done holds.
	static bool Fight(BOSS boss, Func<bool> done, float maxSeconds, Func<BOSS, Vector3?> target = null)
	{
		return Host.RunUntil(() =>
		{
			Vector3? p = boss ? (target ?? Target)(boss) : null;
			if (p.HasValue) HoldAt(p.Value); else Host.SetTouches();
			return done();
		}, maxSeconds);
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().FirstOrDefault();
	}

	[Fact]
	public void Job11_BossTrialBearzerker_ThrowsHurtThePlayer_SlingshotKillsIt_UnlockedAndBackToMainMenu()
	{
		BossTrial(2, Bearzerker());
		Assert.True(Host.RunUntil(() => Find<BOSSBearzerker>() != null, 30));
		BOSSBearzerker boss = Find<BOSSBearzerker>();
		GameScene.Objects s = GameScene.Current;
		Assert.Equal(2, s.GC.stage);

		// A thrown huggable lands on the player.
		Assert.True(Host.RunUntil(() => s.Avatar.health < 100, 20));
		Assert.Equal(6, s.WC.activeWeapon);

		// The slingshot, aimed at the body, brings it down; the battle ends and the trial goes back to the menu.
		Transform body = boss.boss.transform.Find("Body");
		Assert.True(Host.RunUntil(() => { if (boss) HoldAt(body.position); return boss.dead; }, 60));
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 20));
		Assert.Equal(1, PlayerPrefs.GetInt("Boss2Unlocked"));
		Assert.Empty(Host.Errors);
	}

	// The other four bosses in a story game: the boss wave creates the boss, its attacks hurt the player, the
	// stage's weapon kills it, the battle ends, Boss<n> is unlocked and the game goes on (next stage, or won).
	[Theory]
	[InlineData(1, 0)]
	[InlineData(3, 7)]
	[InlineData(4, 8)]
	[InlineData(5, 9)]
	public void StoryBossWave_BossHurtsPlayer_StageWeaponKillsIt_UnlockedAndGameGoesOn(int stage, int weapon)
	{
		GameObject prefab = stage == 1 ? Bearbershop() : stage == 3 ? Marecraft() : stage == 4 ? Colbear() : Zombieland();
		StoryBossWave(stage, prefab);
		Assert.True(Host.RunUntil(() => Find<BOSS>() != null, 30));
		BOSS boss = Find<BOSS>();
		GameScene.Objects s = GameScene.Current;
		Assert.Equal(prefab.GetComponent(typeof(BOSS)).GetType(), boss.GetType());
		Assert.Equal(stage, s.GC.stage);
		Assert.Equal(100, s.Avatar.health);

		Assert.True(Host.RunUntil(() => s.Avatar.health < 100, 90));
		Assert.Equal(weapon, s.WC.activeWeapon);
		Assert.True(Fight(boss, () => !s.GC.inBossBattle, 150));
		Assert.True(boss.dead || stage == 5);
		Assert.Equal(1, PlayerPrefs.GetInt("Boss" + stage + "Unlocked"));
		if (stage < 5)
			Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Game" && GameScene.Current.GC.stage == stage + 1, 30));
		else
			Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu" && PlayerPrefs.HasKey("UnlockSurvivalMode"), 30));
		Assert.Empty(Host.Errors);
	}

	// Named gap: Zombieland started its battle in Start as well as from GameController, so two spawn loops ran.
	[Fact]
	public void Zombieland_OneBattleSpawnsOneZombieASecond()
	{
		StoryBossWave(5, Zombieland());
		Assert.True(Host.RunUntil(() => Find<BOSS>() != null, 30));
		Host.Run(3.5f);
		Assert.Equal(3, GameScene.Current.GC.numSpawned);
		Assert.Single(Host.Log, l => l == "Boss Battle Started");
	}

	// Once Colbear is dead his slap-idle-crush round does not go on to crush the player.
	[Fact]
	public void Colbear_DeadBossNoLongerCrushesThePlayer()
	{
		StoryBossWave(4, Colbear(), 0);
		Assert.True(Host.RunUntil(() => Find<BOSS>() != null, 30));
		BOSS boss = Find<BOSS>();
		BOSSColbear c = (BOSSColbear)boss;
		GameScene.Objects s = GameScene.Current;
		// The crushing hand is not shot, so the crush goes on and the last hit lands on his face in the idle window.
		Func<BOSS, Vector3?> feetAndFace = b => new[] { c.DTLeftFoot, c.DTRightFoot, c.DTHandSlap, c.DTLeftEye, c.DTRightEye, c.DTMouth }.Where(d => d.on).DefaultIfEmpty(c.DTMouth).First().transform.position;
		Assert.True(Fight(boss, () => boss.dead, 150, feetAndFace));
		int health = s.Avatar.health;
		bool over = Host.RunUntil(() => { Host.SetTouches(); return !s.GC.inBossBattle; }, 30);
		Assert.Equal(health, s.Avatar.health);
		Assert.True(over);
	}
}
