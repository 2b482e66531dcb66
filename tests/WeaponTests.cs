using System;
using System.Reflection;
using UnityEngine;
using static GameScene;
using Xunit;

// Job 7: aim and shoot in the Game scene's objects (GameScene), with real touches (single-touch relative aiming:
// finger 0 drags the crosshair, a second finger taps to fire, a tap on the swap button swaps, a hold reloads).
public class WeaponTests
{
	static readonly Vector2 SwapButton = new Vector2(750, 430);	// weaponSwapButtonRect (700,0,100,100) counts y from the top

	static Touch T(int id, Vector2 pos, TouchPhase phase, Vector2 delta)
	{
		return new Touch(id, pos, phase, delta, 1);
	}

	static Vector2 Crosshair(GameScene.Objects s)
	{
		return new Vector2(s.Aim.crosshair.pixelInset.x + 64, s.Aim.crosshair.pixelInset.y + 64);
	}

	// One frame: finger 0 drags the crosshair onto world point p; with fire, a second finger taps.
	static void AimAt(GameScene.Objects s, Vector3 p, bool fire)
	{
		Touch drag = T(0, new Vector2(400, 100), TouchPhase.Moved, (GameScene.ScreenPoint(p) - Crosshair(s)) / s.Aim.multiFactor);
		if (fire)
			Host.SetTouches(drag, T(1, new Vector2(600, 100), TouchPhase.Began, Vector2.zero));
		else
			Host.SetTouches(drag);
		Host.Step();
	}

	// Frames with finger 0 held, dragging the crosshair onto point p (which may move) until done holds.
	static bool Track(GameScene.Objects s, Func<Vector3> p, Func<bool> done, float maxSeconds)
	{
		for (float end = Time.time + maxSeconds; Time.time < end; )
		{
			AimAt(s, p(), false);
			if (done())
				return true;
		}
		return false;
	}

	static void Hold(Touch t, float seconds)
	{
		for (float end = Time.time + seconds; Time.time < end; )
		{
			Host.SetTouches(t);
			Host.Step();
		}
	}

	static void Release()
	{
		Host.SetTouches();
		Host.Step();
	}

	static void TapSwap()
	{
		Hold(T(0, SwapButton, TouchPhase.Began, Vector2.zero), 0.05f);
		Release();
	}

	static EnemyController Target(GameScene.Objects s)
	{
		foreach (EnemyController e in UnityEngine.Object.FindObjectsOfType(typeof(EnemyController)))
			if (!e.dead && !e.giant && !e.speedbear && e.currentTargetWaypoint >= 0)
				return e;
		return null;
	}

	// The Game scene with one enemy at a time and no giants, played until the first enemy walks and the avatar's
	// opening weapon drop (2 s) is over.
	static GameScene.Objects StartGame(Action<GameScene.Objects> tweak)
	{
		Host.Reset();
		GameScene.Register(s =>
		{
			s.GC.maxNumEnemiesOnScreen = 1;
			s.GC.maxGiantsAlive = 0;
			if (tweak != null)
				tweak(s);
		});
		Host.LoadScene("Game");
		Host.Step();
		GameScene.Objects scene = GameScene.Current;
		Assert.True(Host.RunUntil(() => scene.Aim.on && Target(scene) != null && Time.time > 2.5f, 10));
		return scene;
	}

	// A weapon of the given script in the avatar's hand, in slot id.
	static WeaponF Weapon(GameScene.Objects s, int id, Type script)
	{
		GameObject go = new GameObject(script.Name);
		go.transform.parent = s.Avatar.avatar;
		go.AddComponent(typeof(Animation));
		go.AddComponent(typeof(Renderer));
		WeaponF w = (WeaponF)Inspect(go.AddComponent(script));
		w.avatar = s.Avatar.avatar.gameObject;
		w.avatarScript = s.Avatar;
		w.WeaponController = s.WC;
		w.weaponID = id;
		s.Avatar.weaponScript[id] = w;
		return w;
	}

	[Fact]
	public void TouchesAimFireHitKillReloadSwapAndRunOutOfAmmo()
	{
		GameScene.Objects s = StartGame(null);
		EnemyController e = Target(s);

		// A drag moves the crosshair by three times the finger's movement.
		Vector2 before = Crosshair(s);
		Host.SetTouches(T(0, new Vector2(400, 100), TouchPhase.Moved, new Vector2(10, 5)));
		Host.Step();
		Assert.Equal(before + new Vector2(30, 15), Crosshair(s));
		Release();

		// A tap fires at the crosshair: a body hit hurts (and holds the enemy for a second), a headshot kills.
		AimAt(s, e.collisionItems[0].transform.position, true);
		Release();
		Assert.Equal(50, e.health);
		Host.Run(0.3f);
		AimAt(s, e.collisionItems[1].transform.position, true);
		Release();
		Assert.True(e.dead);
		Assert.Equal(2, s.GC.numShotsFired);
		Assert.Equal(2, s.GC.numHits);
		Assert.Equal(1, s.GC.numHeadshots);
		Assert.Equal(1, s.GC.numKilled);
		Assert.Equal("a/a", s.WC.ammoDisplay.text);

		// A tap on the swap button takes the secondary weapon (crossbow, clip 6 of reserve 30); a shot takes a bolt.
		TapSwap();
		Assert.Equal(1, s.WC.activeWeapon);
		Assert.Equal("6/30", s.WC.ammoDisplay.text);
		Host.Run(1f);
		AimAt(s, new Vector3(0, 2, -60), true);
		Release();
		Assert.Equal("5/30", s.WC.ammoDisplay.text);

		// Holding the swap button reloads: a full clip from the reserve.
		Hold(T(0, SwapButton, TouchPhase.Stationary, Vector2.zero), 0.6f);
		Release();
		Host.Run(1.1f);
		Assert.Equal("6/24", s.WC.ammoDisplay.text);

		// Another tap swaps back to the primary weapon.
		TapSwap();
		Assert.Equal(0, s.WC.activeWeapon);
		Assert.Equal("a/a", s.WC.ammoDisplay.text);

		// Down to an empty clip and 2 bolts in reserve: the swap reloads just those 2, and after them both are
		// empty: back to the primary weapon, "Out of Ammo".
		s.WC.ammoClip[1] = 0;
		s.WC.ammoAmount[1] = 2;
		Assert.True(Host.RunUntil(() => !s.IntroText.busy, 10));
		TapSwap();
		Assert.Equal(1, s.WC.activeWeapon);
		Assert.True(Host.RunUntil(() => s.WC.ammoDisplay.text == "2/0", 2));
		AimAt(s, new Vector3(0, 2, -60), true);
		Release();
		Host.Run(0.9f);
		AimAt(s, new Vector3(0, 2, -60), true);
		Release();
		Assert.Equal("0/0", s.WC.ammoDisplay.text);
		Assert.True(Host.RunUntil(() => s.IntroText.guiText.text == "Out of Ammo", 3));
		Assert.Equal(0, s.WC.activeWeapon);
		Assert.Empty(Host.Errors);
	}

	// Dual touch (as LoadMainMenu sets it on some devices): one finger alone swaps and fires with taps, and
	// reloads by holding the swap button.
	[Fact]
	public void DualTouchTapFiresAndHoldOnSwapButtonReloads()
	{
		GameScene.Objects s = StartGame(sc => PlayerPrefs.SetInt("DualTouch", 1));
		TapSwap();
		Assert.Equal(1, s.WC.activeWeapon);
		Host.Run(1f);
		AimAt(s, new Vector3(0, 30, -60), false);
		Release();
		Assert.Equal("5/30", s.WC.ammoDisplay.text);
		Hold(T(0, SwapButton, TouchPhase.Stationary, Vector2.zero), 0.6f);
		Release();
		Host.Run(1.1f);
		Assert.Equal("6/24", s.WC.ammoDisplay.text);
	}

	// Rule: the swap button is refused with the swearaphone (3), the pot of gold (4) or the flamethrower (5) in
	// hand, in each touch style (the absolute ones name 3 and 4).
	[Theory]
	[InlineData(0, 0, 5)]
	[InlineData(1, 0, 3)]
	[InlineData(0, 1, 4)]
	[InlineData(1, 1, 3)]
	public void SwapIsRefusedWithASingleUseWeaponInHand(int dualTouch, int absolute, int weapon)
	{
		GameScene.Objects s = StartGame(sc =>
		{
			PlayerPrefs.SetInt("DualTouch", dualTouch);
			PlayerPrefs.SetInt("PrefsAimAbsolute", absolute);
			sc.WC.secondaryWeapon = weapon;
		});
		for (int i = 0; i < 2; i++)
		{
			Host.Tap(SwapButton);
			Host.Run(0.3f);
			Assert.Equal(weapon, s.WC.activeWeapon);
		}
	}

	// The laser (slot 8, the secondary) with its beam, and the flamethrower (slot 5) with its flames, as in the scene.
	[Fact]
	public void LaserBeamHitsBossProjectileAndEnemyAndFlamesBurnAnEnemy()
	{
		WeaponFLaser laser = null;
		WeaponFFlamethrower flamer = null;
		GameObject hug = null;
		GameScene.Objects s = StartGame(sc =>
		{
			laser = GameScene.Laser(sc);
			sc.WC.secondaryWeapon = 8;

			flamer = (WeaponFFlamethrower)Weapon(sc, 5, typeof(WeaponFFlamethrower));
			flamer.GC = sc.GC;
			flamer.autoFireOnSwitch = true;
			flamer.fireParticles = (ParticleEmitter)new GameObject("Flames").AddComponent(typeof(ParticleEmitter));
			flamer.fireParticles.emit = false;

			// A boss's thrown projectile hanging in the air.
			hug = new GameObject("HuggableProjectile");
			hug.tag = "Enemy";
			hug.transform.position = new Vector3(5, 3, -20);
			GameObject hugCollider = new GameObject("Collider");
			hugCollider.transform.parent = hug.transform;
			hugCollider.transform.localPosition = Vector3.zero;
			hugCollider.layer = GameScene.EnemyLayer;
			hugCollider.AddComponent(typeof(SphereCollider));
			hugCollider.AddComponent(typeof(DamageTakerHuggableProjectile));
		});
		EnemyController e = Target(s);

		// Laser: swap to it, hold a finger: the beam follows the crosshair and hits what is under it.
		TapSwap();
		Assert.Equal(8, s.WC.activeWeapon);
		Vector3 hugPos = hug.transform.position;
		Assert.True(Track(s, () => hugPos, () => !hug, 3));
		Assert.Equal(1, s.GC.numHits);
		Assert.True(Track(s, () => e.collisionItems[0].transform.position, () => e.dead, 3));
		Release();
		Assert.False(laser.laserOn);

		// Flamethrower: swap back, choose it as the secondary (as the buy menu does) and swap to it: it fires by itself.
		TapSwap();
		Assert.Equal(0, s.WC.activeWeapon);
		s.WC.ChangeSecondaryWeapon(5);
		Assert.True(Host.RunUntil(() => Target(s) != null, 5));
		EnemyController burning = Target(s);
		TapSwap();
		Assert.True(Host.RunUntil(() => flamer.fireParticles.emit, 3));
		// The engine reports the flame particles that hit the enemy.
		burning.collisionItems[0].SendMessage("OnParticleCollision", flamer.fireParticles.gameObject);
		Assert.True(burning.burning);
		Assert.True(Host.RunUntil(() => burning.dead, 2));
		Assert.True(burning.LODLevels[0].renderer.material.color.r < 0.5f);
		Assert.True(Host.RunUntil(() => s.WC.activeWeapon == 0, 4));
		Assert.False(flamer.fireParticles.emit);
		Assert.Empty(Host.Errors);
	}

	// The slingshot (slot 6) on an enemy's head turns it into a balloon that blows up: area damage and a camera shake.
	[Fact]
	public void SlingshotBalloonExplodesKillingNearbyEnemyAndShakingCamera()
	{
		GameScene.Objects s = StartGame(sc =>
		{
			sc.GC.maxNumEnemiesOnScreen = 2;
			sc.WC.secondaryWeapon = 6;
			GameObject blast = Host.Prefab("AreaDamage");
			blast.tag = "Damage";
			blast.transform.localScale = new Vector3(60, 60, 60);
			blast.AddComponent(typeof(Renderer));
			blast.AddComponent(typeof(AudioSource));
			SphereCollider coll = (SphereCollider)blast.AddComponent(typeof(SphereCollider));
			coll.radius = 1;
			coll.isTrigger = true;
			((AreaDamageSphere)blast.AddComponent(typeof(AreaDamageSphere))).coll = coll;
			sc.WC.areaDamagePrefab = blast;
			GameObject balloon = Host.Prefab("HuggableBlowsUp");
			BalloonBlowUp bbu = (BalloonBlowUp)balloon.AddComponent(typeof(BalloonBlowUp));
			bbu.obj = new GameObject("Balloon");
			bbu.obj.transform.parent = balloon.transform;
			bbu.obj.AddComponent(typeof(Renderer));
			Mesh mesh = new Mesh();
			mesh.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right };
			((MeshFilter)bbu.obj.AddComponent(typeof(MeshFilter))).mesh = mesh;
			bbu.finalNormals = new[] { Vector3.up, Vector3.up, Vector3.up };
			Host.RegisterResource("HuggableBlowsUp", balloon);
		});

		// Two enemies hug the sandbags.
		EnemyController e = null, other = null;
		Assert.True(Host.RunUntil(() =>
		{
			e = other = null;
			foreach (EnemyController x in UnityEngine.Object.FindObjectsOfType(typeof(EnemyController)))
				if (!x.dead && x.arrived)
				{
					if (e == null) e = x; else other = x;
				}
			return other != null;
		}, 15));

		TapSwap();
		Assert.Equal(6, s.WC.activeWeapon);
		// The stone flies for 0.1 s along the ray taken at the shot, so the aim is steadied first.
		Track(s, () => e.collisionItems[1].transform.position, () => false, 0.6f);
		AimAt(s, e.collisionItems[1].transform.position, true);
		Release();
		Assert.True(Host.RunUntil(() => e.dead, 1));
		UnityEngine.Object[] balloons = UnityEngine.Object.FindObjectsOfType(typeof(BalloonBlowUp));
		Assert.Single(balloons);
		BalloonBlowUp blowUp = (BalloonBlowUp)balloons[0];

		Vector3 camPos = Camera.main.transform.localPosition;
		Assert.True(Host.RunUntil(() => Camera.main.GetComponent("CameraShake") != null, 4));
		Host.Step();
		Assert.NotEqual(camPos, Camera.main.transform.localPosition);
		Assert.True(Host.RunUntil(() => other.dead, 2));
		Assert.True(Host.RunUntil(() => Camera.main.GetComponent("CameraShake") == null, 2));
		Assert.Equal(camPos, Camera.main.transform.localPosition);
		Assert.False(blowUp);
		Assert.Empty(Host.Errors);
	}

	// Rule: a second hit while an enemy is held by the first leaves it walking once the first hold is over.
	[Fact]
	public void EnemyHitTwiceWithinASecondWalksOn()
	{
		GameScene.Objects s = StartGame(null);
		EnemyController e = Target(s);
		e.health = 300;
		AimAt(s, e.collisionItems[0].transform.position, true);
		Release();
		Host.Run(0.3f);
		AimAt(s, e.collisionItems[0].transform.position, true);
		Release();
		Assert.Equal(200, e.health);
		Host.Run(1.5f);
		Assert.True(e.speed > 0);
	}

	// Rule (dual touch): a second finger put down while the first holds the swap button is no tap of the first.
	[Fact]
	public void DualTouchSecondFingerIsNoTapOfTheFirst()
	{
		GameScene.Objects s = StartGame(sc => PlayerPrefs.SetInt("DualTouch", 1));
		Hold(T(0, SwapButton, TouchPhase.Stationary, Vector2.zero), 0.1f);
		for (int i = 0; i < 5; i++)
		{
			Host.SetTouches(T(0, SwapButton, TouchPhase.Stationary, Vector2.zero), T(1, new Vector2(400, 200), TouchPhase.Stationary, Vector2.zero));
			Host.Step();
		}
		Assert.Equal(0, s.WC.activeWeapon);
	}

	static GUITexture Crosshair(Rect inset)
	{
		GUITexture c = (GUITexture)new GameObject("Crosshair").AddComponent(typeof(GUITexture));
		c.pixelInset = inset;
		return c;
	}

	// Rule: the aim schemes of other scenes (insets counted from the screen's centre). A quick tap that starts
	// late in a second fires (absolute and dynamic touch areas); the semi-absolute crosshair passes to the finger
	// left on the screen; a level phone centres the accelerometer's crosshair.
	[Fact]
	public void OtherAimSchemesFireOnQuickTapsPassTheCrosshairAndCentreIt()
	{
		GameScene.Objects s = StartGame(null);
		GameObject go = new GameObject("Aim");
		AimWithAbsoluteTouch absolute = (AimWithAbsoluteTouch)go.AddComponent(typeof(AimWithAbsoluteTouch));
		absolute.crosshair = Crosshair(new Rect(-64, -64, 128, 128));
		absolute.WeaponController = s.WC;
		GameObject go2 = new GameObject("AimDynamic");
		AimWithDynamicAbsoluteTouchArea dynamicArea = (AimWithDynamicAbsoluteTouchArea)go2.AddComponent(typeof(AimWithDynamicAbsoluteTouchArea));
		dynamicArea.crosshair = Crosshair(new Rect(-64, -64, 128, 128));
		dynamicArea.absoluteTouchArea = Crosshair(new Rect(295, 5, 180, 120));
		dynamicArea.WeaponController = s.WC;
		foreach (GameObject aim in new[] { go, go2 })
		{
			go.active = go2.active = false;
			aim.active = true;
			Assert.True(Host.RunUntil(() => Time.time % 1 > 0.8f && Time.time - s.WC.lastShotTime > 0.5f, 2));
			int shots = s.GC.numShotsFired;
			Host.Tap(new Vector2(380, 60));
			Assert.Equal(shots + 1, s.GC.numShotsFired);
		}
		go.active = go2.active = false;

		AimWithSemiAbsoluteTouchArea semi = (AimWithSemiAbsoluteTouchArea)new GameObject("AimSemi").AddComponent(typeof(AimWithSemiAbsoluteTouchArea));
		semi.crosshair = Crosshair(new Rect(-64, -64, 128, 128));
		semi.WeaponController = s.WC;
		Host.SetTouches(T(0, new Vector2(200, 200), TouchPhase.Began, Vector2.zero));
		Host.Step();
		Host.SetTouches(T(0, new Vector2(200, 200), TouchPhase.Stationary, Vector2.zero), T(1, new Vector2(600, 200), TouchPhase.Began, Vector2.zero));
		Host.Step();
		Host.SetTouches(T(1, new Vector2(610, 200), TouchPhase.Moved, new Vector2(10, 0)));
		Host.Step();
		Host.SetTouches(T(1, new Vector2(620, 200), TouchPhase.Moved, new Vector2(10, 0)));
		Host.Step();
		Assert.Equal(-54f, semi.crosshair.pixelInset.x);

		AimWithAccelerometer tilt = (AimWithAccelerometer)new GameObject("AimTilt").AddComponent(typeof(AimWithAccelerometer));
		tilt.crosshair = Crosshair(new Rect(30, 30, 128, 128));
		Host.Acceleration = Vector3.zero;
		Host.Step();
		Host.Step();
		Assert.Equal(new[] { -64f, -64f }, new[] { tilt.crosshair.pixelInset.x, tilt.crosshair.pixelInset.y });
		Assert.Empty(Host.Errors);
	}
}
