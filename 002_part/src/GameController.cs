/*
 * Runs one play session of a wave-based shooter from scene start until it is won or lost, and
 * keeps progress and statistics in PlayerPrefs. Awake chooses survival or story mode and the enemy
 * prefabs. Start restores difficulty, a chosen stage or a savegame, and then StartGame runs
 * StartStage once per stage, which in turn runs StartWave once per wave. The last story wave of a
 * stage runs StartBossBattle instead of spawning enemies, and spawned enemies report back through
 * KillEnemy so that numEnemies tells the wave when the field is empty. Stage, wave and the
 * per-wave counters are shared by all these coroutines, and Autosave, LoadSavegame and
 * CreateRestartPoint write and read the same Save* keys.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
	// ====Subcontrollers
	public DEBUG_Starter debug;
	public Fader Fader;
	public LevelController Level;
	public ScoreController Score;
	public AimWithRelativeTouch Weapon;
	public WeaponController WeaponController;
	public WeaponAmmoDifficulty WDiff;
	public AudioController AudioController;
	public MusicController MusicController;
	public CameraController CameraController;									
	// ====GUI + menu
	public string buyMenuName;	// buymenu prefab filename - could be used to switch single menus
	public IntroTextScript introText;
	public PauseMenu pauseMenu;
	public AvatarController avatar;
	public DisplayNumKilled killCounter;
	public GUITexture redFlash;
	public GameObject openFeint;
	// ====Enemys
	public Transform enemyGroup;
	/// <summary>
	/// Caps how many regular enemies are alive at once; SpawnEnemy skips a spawn tick while
	/// numEnemies is at this value.
	/// </summary>
	public int maxNumEnemiesOnScreen = 20;
	public float maxEnemySizeVar = 0.2f;
	public GameObject[] enemyPrefabs = new GameObject[1];
	public GameObject[] enemyGiantPrefabs = new GameObject[1];
	/// <summary>
	/// SpawnGiantEnemy raises giantsAlive on each giant and stops spawning giants once giantsAlive
	/// reaches this limit, unless limits are ignored.
	/// </summary>
	public int maxGiantsAlive = 1;
	public int giantsAlive = 0;
	// ====Boss
	public string[] bossPrefabNames = new string[5];
	public bool inBossBattle = false;
	// ====Particles + Static
	public bool particlesOn = true;
	public int bloodDistance;
	public int dissolveDistance;
	
	// ====GENERAL
	public bool gameStarted = false;
	public bool fullVersion = true;	// for free version
	public int numStages = 5;	// num levels
	/// <summary>
	/// Stays 0 until StartStage adds one before loading, so stage 1 is the first level. Between
	/// stages it holds the number of the stage just finished, which Start uses for weapon unlocks.
	/// </summary>
	public int stage = 0;
	public int[] numWaves = new int[5];
	public int numWavesSurvival = 5;
	public int wave = 0;
	/// <summary>
	/// The wave count to resume from inside a stage. StartStage starts its wave loop here, and the
	/// first StartWave sets it back to 0.
	/// </summary>
	public int waveOverwrite = 0;
	public bool survivalMode = false;
	public float[] waveTimes = new float[5];
	// for each stage
	public int[] cameraTurnFactor = new int[5];
	/// <summary>
	/// SetDifficulty indexes this array with difficulty, so difficulty must stay within its bounds.
	/// </summary>
	public float[] difficultyFactors = new float[3];
	public int difficulty = 1;
	public float difficultyFactor = 1f;
	// for statistics
	public int totalNumSpawned = 0;
	public int totalNumKilled = 0;
	public int totalNumSpeedbearsKilled = 0;
	public int totalNumGiantsKilled = 0;
	public int totalNumShotsFired = 0;
	public int totalNumHits = 0;
	public int totalNumHeadshots = 0;
	public string[] movieNames = new string[7];
	public string[] bossMovieNames = new string[5];
	public string[] deathMovieNames = new string[5];
	public GameObject moviePlayerPrefab;
	/// <summary>
	/// Per stage, the number of leading spawnpoints that enemies may use; SpawnEnemy reads it at
	/// stage-1.
	/// </summary>
	public int[] spawnRange = new int[5];
	public int currentSpawnRange;
	/// <summary>
	/// While true, the spawn loop in StartWave checks again every 0.5 s without spawning.
	/// </summary>
	public bool pauseSpawning = false;
	
	// wave statistics
	public float waveStartTime = 0f;
	public float waveEndTime = 0f;
	/// <summary>
	/// The number of regular enemies to spawn in the current wave; it is recomputed at the start of
	/// each non-boss wave.
	/// </summary>
	public int waveLengthNumEnemies = 100;
	public float spawnRate = 2f;
	public int numSpawned = 0;
	public int numEnemies = 0;	// ==numSpawned - numKilled
	public int numKilled = 0;
	public int numSpeedbearsKilled = 0;
	public int numGiantsKilled = 0;
	public int numShotsFired = 0;
	public int numHits = 0;
	public int numHeadshots = 0;
	
	//////////
	
	
	public void Awake() {
		// The time scale is restored here in case the scene was left while paused with
		// timeScale 0 (as a new game from the pause menu does), in either build.
		if(!(Time.timeScale >= 1)) {Time.timeScale = 1;}
		
		// Full-version players get survival only if it has been unlocked and the menu set the
		// one-shot Survival key. That key is deleted in every branch, so the next scene load
		// starts in story mode unless the menu sets it again.
		if(PlayerPrefs.GetInt("Full Version")!=0) {
			if(PlayerPrefs.HasKey("UnlockSurvivalMode") && PlayerPrefs.HasKey("Survival")) {
				survivalMode = true;
				print("we have survival");
				PlayerPrefs.DeleteKey("Survival");
			}
			else {
				survivalMode = false;
				PlayerPrefs.DeleteKey("Survival");
			}
			// Zombie mode swaps in its own regular and giant prefabs and turns fog on at density
			// 0. StartWave then thickens the fog by 0.001 per wave until it reaches 0.015.
			if(PlayerPrefs.GetInt("Zombie") == 1) {
				enemyPrefabs = new GameObject[2];
				enemyPrefabs[0] = (GameObject)Resources.Load("Enemies/ZombieSurvival1", typeof(GameObject));
				enemyPrefabs[1] = (GameObject)Resources.Load("Enemies/ZombieSurvival2", typeof(GameObject));
				enemyGiantPrefabs[0] = (GameObject)Resources.Load("Enemies/GiantZombieSurvival", typeof(GameObject));
				RenderSettings.fog = true;
				RenderSettings.fogDensity = 0;
			}

		}
		else {
			// Without the full version the game always runs in survival mode.
			survivalMode = true;
			print("we have survival but not full game");
			PlayerPrefs.DeleteKey("Survival");
		}
	}
	public IEnumerator Start () {
		
		// ####GET SAVED DIFFICULTY ####
		if (PlayerPrefs.HasKey("Difficulty")) {
			// With no saved preference, difficulty keeps its inspector value.
			difficulty = PlayerPrefs.GetInt("Difficulty");
		}
		yield return StartCoroutine(SetDifficulty());	// otherwise 0.0 as difficultfactor
		
		// ####GET CHOSEN STAGE #### (level selector, debug menu, DEBUG_Starter)
		// A story game picked at a stage starts there, once: StartAtStage 0 is stage 1, as StartStage adds
		// one. A save loaded below wins; the boss jumps in StartStage read the key themselves.
		if(PlayerPrefs.HasKey("StartAtStage") && !PlayerPrefs.HasKey("BossBattle") && !PlayerPrefs.HasKey("DebugSkipToBoss") && !(debug.on && debug.goDirectlyToBossBattle)) {
			stage = PlayerPrefs.GetInt("StartAtStage");
			PlayerPrefs.DeleteKey("StartAtStage");
		}
		
		// ####GET SAVED PROGRESS ####
		if(PlayerPrefs.HasKey("SaveGameExists") && !debug.on) {
			// LoadSavegame runs to completion at once; yielding its bool only delays one frame. It
			// overrides the stage chosen above and sets waveOverwrite.
			yield return LoadSavegame();
		}
		
		// ####DEBUG####
		if(stage >= 0) {
			// Here stage counts finished stages. A fresh game at stage 0 gets weapon 1 only, and a
			// game resumed after stage 1 also gets weapons 2 and 6. Weapons 3 to 5 and 7 to 9 also
			// require the full version.
			PlayerPrefs.SetInt("Weapon1Unlocked",1);
		}
		if(stage >= 1) {
			PlayerPrefs.SetInt("Weapon2Unlocked",1);
			PlayerPrefs.SetInt("Weapon6Unlocked",1);
		}
		if(PlayerPrefs.GetInt("Full Version")!=0) {
			if(stage >= 2) {
				PlayerPrefs.SetInt("Weapon3Unlocked",1);
				PlayerPrefs.SetInt("Weapon7Unlocked",1);
			}
			if(stage >= 3) {
				PlayerPrefs.SetInt("Weapon4Unlocked",1);
				PlayerPrefs.SetInt("Weapon8Unlocked",1);
			}
			if(stage >= 4) {
				PlayerPrefs.SetInt("Weapon5Unlocked",1);
				PlayerPrefs.SetInt("Weapon9Unlocked",1);
			}
		}
		
		// A missing key reads as 0, which turns particles off.
		if(PlayerPrefs.GetInt("PrefsParticles")!=0) {ParticleSwitch(true);} else  {ParticleSwitch(false);}
		
		// Switch 2nd Weapon between stages
		if(PlayerPrefs.HasKey("DebugStartWithWeapon")) {
			// A secondary weapon chosen in the debug main menu is applied once and its key
			// deleted. The DEBUG_Starter setting applies only when no such key exists.
			WeaponController.ChangeSecondaryWeapon(PlayerPrefs.GetInt("DebugStartWithWeapon"));
			PlayerPrefs.DeleteKey("DebugStartWithWeapon");
			print("Debug Main Menu changed 2nd Weapon");
		}
		else if(debug.on && debug.forceSecondaryWeapon) {
			WeaponController.ChangeSecondaryWeapon(debug.secondaryWeapon);
			print("Debug Script changed 2nd Weapon");
		}
		
		yield return new WaitForSeconds(0.5f);
		
		// StartGame is not awaited: Start ends here and StartGame runs as its own coroutine.
		StartCoroutine(StartGame());
	}
	
	//gets also called by lose menu
	public IEnumerator StartGame() {
		gameStarted = true;
		// Survival sets a stage count so high that the stage loop in practice never ends by
		// itself.
		if (survivalMode) {numStages = 9999;}
		if (PlayerPrefs.HasKey("IntroMovie")) {PlayerPrefs.DeleteKey("IntroMovie");}
		// The loop follows stage, which StartStage advances (or sets, for a boss jump), so a loaded
		// save or a jump goes on from its stage and the game is won after the last stage.
		while(stage < numStages) {		// start at a stage other than 0
			yield return StartCoroutine(StartStage());
		}
		// Reached only once stage has reached numStages.
		StartCoroutine(GameWon());
			
	}
	
	public IEnumerator StartStage() {
		// Plays the cutscene for the stage just finished (movieNames indexed before the
		// increment). This happens only in story mode, between stages, and not when resuming
		// mid-stage or entering a boss fight directly.
		if(stage < movieNames.Length && !survivalMode && waveOverwrite <= 0 && !PlayerPrefs.HasKey("BossBattle") && stage > 0)
		{ 	// we don't have all videos, yet
			yield return StartCoroutine(PlayCutsceneMovie(stage));
		}
		
		// === LOAD LEVEL ===
		stage += 1;
		// On reaching stage 4 the avatar gets unicorn blood equal to the ammo held in weapon slot
		// 11.
		if(stage == 4) avatar.AddUnicornBlood(WeaponController.ammoAmount[11]);
		if((PlayerPrefs.HasKey("BossBattle") || PlayerPrefs.HasKey("DebugSkipToBoss")
		|| (debug.on && debug.goDirectlyToBossBattle) ) ) {
			// Boss jump example: with StartAtStage 2, stage becomes 3 and waveOverwrite becomes
			// numWaves[3]-1. The wave loop then runs once, and that single StartWave reaches wave
			// == numWaves[3], the boss wave. Only DebugSkipToBoss is deleted here; BossBattle
			// stays set for the rest of the scene.
			stage = PlayerPrefs.GetInt("StartAtStage") + 1;
			waveOverwrite = numWaves[stage]-1;
			PlayerPrefs.DeleteKey("DebugSkipToBoss");
		}	// need to be 100%
		
		print("changing to stage "+stage);
		// Waits for the level change to finish before setting the sandbag colour and the music.
		yield return Level.StartCoroutine(Level.ChangeToStage(stage));
		avatar.SetSandbagColorForStage(stage);
		// === LEVEL MUSIC ===
		MusicController.StopMusic(true);
		MusicController.Initialize();
		yield return new WaitForSeconds (0.2f);
		if (!PlayerPrefs.HasKey("BossBattle")) {
			// Stages past 5, which survival keeps counting, reuse music index 4 and the stage 5
			// ambience.
			if (stage <= 5) {
				MusicController.StartCoroutine(MusicController.StartMusic(stage-1));
				AudioController.PlayBackgroundSound("Ambient/Stage"+stage+"_Ambient_loop");
			}
			else {
				MusicController.StartCoroutine(MusicController.StartMusic(4));
				AudioController.PlayBackgroundSound("Ambient/Stage5_Ambient_loop");
			}
		}
		// === CAMERATURNFACTOR ====
		Weapon.cameraTurnFactor = cameraTurnFactor[4];
		// === WAVES ===
		wave = waveOverwrite;
		// waveTimes is reallocated only for a fresh stage. When resuming mid-stage, the times
		// restored by LoadSavegame are kept.
		if (waveOverwrite == 0) {
			if (!survivalMode) {
				waveTimes = new float[numWaves[stage]];
			}
			else {
				waveTimes = new float[numWavesSurvival];
			}
		}
		var nW=0;
		// The free version plays one wave per stage. Survival plays numWavesSurvival waves
		// whatever the stage.
		if (survivalMode) {nW = numWavesSurvival;} else if (!fullVersion) {nW = 1;} else {nW = numWaves[stage];}
		
		// Starts at the resume wave. StartWave clears waveOverwrite, but i was already set from
		// it, so clearing it does not change this loop.
		for(var i=waveOverwrite;i < nW;i++) {
			yield return StartCoroutine(StartWave());
			print("Wave over!");
			yield return new WaitForSeconds(1.5f);
			
			// In the free version every finished wave leaves for the Advertisement scene.
			if(PlayerPrefs.GetInt("Full Version") == 0) {
				Application.LoadLevel("Advertisement");
			}
		}
		// Unlocks the weapon numbered one past the stage just played, e.g. Weapon3Unlocked after
		// stage 2.
		PlayerPrefs.SetInt("Weapon"+(stage+1)+"Unlocked", 1); // unlock next weapon for new stage;
		
		// Survival never reaches StartBossBattle, so the secondary weapons that the boss fights of
		// stages 1 to 5 would unlock are granted here instead.
		if (survivalMode) {
			if (PlayerPrefs.GetInt("Full Version") != 0) {
				switch(stage) {
					case 1:
						PlayerPrefs.SetInt("Weapon6Unlocked", 1);
						break;
					case 2:
						PlayerPrefs.SetInt("Weapon7Unlocked", 1);			
						break;
					case 3:
						PlayerPrefs.SetInt("Weapon8Unlocked", 1);
						break;		
					case 4:			
						PlayerPrefs.SetInt("Weapon9Unlocked", 1);
						break;
					case 5:
						PlayerPrefs.SetInt("Weapon10Unlocked", 1);
						break;					
				}
			}
		}
		
		print("End of Stage "+stage);
		
	}

	
	public IEnumerator StartWave () {
		if (PlayerPrefs.GetInt("Zombie") == 1 && RenderSettings.fogDensity < 0.015f) {
			RenderSettings.fogDensity += 0.001f;
		}
		
	 	// wave counts on from waveOverwrite, so resuming at 3 makes this wave 4.
	 	wave += 1;
		waveOverwrite = 0;
		
		// unlock second weapon in boss stages
		if(!survivalMode) {
			// Story stage 1, wave 3: plays boss movie 0, restarts the stage music and then
			// re-enables the weapon.
			if (stage == 1 && wave == 3) {		
				PlayerPrefs.SetInt("Weapon6Unlocked", 1);
				yield return StartCoroutine(PlayBossMovie(0));
				MusicController.StopMusic(true);
				MusicController.Initialize();
				yield return new WaitForSeconds (0.2f);
				MusicController.StartCoroutine(MusicController.StartMusic(stage-1));
				// ====DEBUG IN === // Reenable Weapon last!
				Weapon.Enable();
				// ====DEBUG IN === // Reenable Weapon last!
			}
		}
		// ==== maxWaves ====
		var nW=0;
		// Survival uses one more than its wave count, so wave never equals nW there and survival
		// never takes the boss branch below.
		if (survivalMode) {nW = numWavesSurvival+1;} else {nW = numWaves[stage];}
		// Check Number of waves
		print("wave: "+wave+", nW: "+nW+", stage: "+stage);
		
		// === BUY MENU (stage 1, wave 1 is no buymenu) ====
		if ((!debug.on || !debug.skipBuyMenu) && (stage > 1 || wave > 1) && wave < nW) {	// not display buymenu at boss battle
			yield return StartCoroutine(DisplayBuyMenu());
			Fader.StartCoroutine(Fader.FadeInAndSendMessage("DeactivateAlwaysOff", pauseMenu.gameObject));
		}
		else if(wave == nW && !survivalMode) {
			yield return StartCoroutine(PlayBossMovie(stage));
			MusicController.StopMusic(true);
			MusicController.Initialize();
			MusicController.StartCoroutine(MusicController.StartMusic(stage+5-1));	// index 5 = bossbattle
			if(stage == 5) {
				RenderSettings.fog = true;
			}
			else {
				RenderSettings.fog = false;
			}
			Fader.StartCoroutine(Fader.FadeInAndSendMessage("DeactivateAlwaysOff", pauseMenu.gameObject));
			Weapon.Enable();
		}
		else {
			Fader.StartCoroutine(Fader.FadeInAndSendMessage("DeactivateAlwaysOff", pauseMenu.gameObject));
			Weapon.Enable();
		}
		
		// Display Level & Wave
		if (!survivalMode) {
			// The boss wave is the one in which wave reaches numWaves[stage].
			if (wave < numWaves[stage]) {
				introText.DisplayText("STAGE "+stage+" - WAVE "+wave);
			}
			else {
				introText.DisplayText("STAGE "+stage+" - BOSS");
			}
		}
		else {
			if(survivalMode) {introText.DisplayText("STAGE "+stage+" - WAVE "+wave);}
		}
		// reset numEnemies and reset "killed" texture
		ResetWaveStatistics();
		KillEnemy(0);
		
		// ==== START WAVE ===
		// TIME  START
		waveStartTime = Time.time;
		print("waveStartTime: "+waveStartTime);
		// display 
		yield return new WaitForSeconds(1f);
	
		var tempStage = stage;
		// Stages past 5 use numWaves[5] both for the boss test and for the end-of-wave decision.
		if(tempStage > 5) {tempStage = 5;}
		if (wave < numWaves[tempStage] || survivalMode) {
			// wave statistics
			if (!survivalMode) {waveLengthNumEnemies = (int)((-3 + wave * 3 + stage * 13) * difficultyFactor);}
			else {waveLengthNumEnemies = -10+stage+10+wave*5+stage*5;}
			// cheats
			if(PlayerPrefs.HasKey("StartNumEnemies")) {waveLengthNumEnemies = PlayerPrefs.GetInt("StartNumEnemies");}
			if(fullVersion == false) {waveLengthNumEnemies = 9999;}	// spawn endlessly
			
		// Spawn Zombie every spawnrate seconds up to maxZombiesOnScreen
			if (!survivalMode) {
				// wave/numWaves[stage] is integer division, so that term is 0 for every wave below
				// the count. Stage 1 at factor 1 gives 2.22-0.19 = 2.03 s. A factor of 1.2
				// multiplies this by 0.8, giving 1.624 s, and a factor below 1 slows spawning.
				spawnRate = (2.22f - wave/numWaves[stage]*0.16f - stage*0.19f)*(1+(1-difficultyFactor));
			} else {
			    spawnRate = 2.22f - wave/numWavesSurvival*0.16f - stage*0.19f;
			}
			// The floor keeps at least 0.3 s between spawn ticks.
			if (spawnRate<0.3f) {spawnRate = 0.3f;}
			// Counts spawned enemies, not ticks. SpawnEnemy does nothing while the screen cap is
			// reached, so a full screen stretches the wave.
			while (numSpawned < waveLengthNumEnemies) {
				while (pauseSpawning) {									// Bonus Stage DEBUG
					yield return new WaitForSeconds (0.5f);
				}
				SpawnEnemy ();
				// Each tick also rolls (3+stage)*0.4 percent for a giant, e.g. 1.6% on stage 1;
				// SpawnGiantEnemy's limit still applies.
				if (Random.Range (0f,100f) < (3+stage)*0.4f) {
					SpawnGiantEnemy();
				}
				yield return new WaitForSeconds (spawnRate);
			}
			print("Spawning for this wave over!");
			// wait until all enemys are killed
			while (numEnemies > 0) {
				yield return new WaitForSeconds (0.1f);
			}
		} else {
			// Boss wave: the boss fight replaces spawning, and the wave ends when the fight
			// returns.
			yield return StartCoroutine(StartBossBattle());
		}
		// ==== END WAVE ====
		// stop time
		waveEndTime = Time.time;
		print("End of Wave at: "+waveEndTime);
		// add to waveTimes
		waveTimes[wave-1] = waveEndTime - waveStartTime;
		// num stats: ammoFired / numkilled / ...
		// set every statistics as highscore, add to total
		yield return UpdateStatistics(false);
		
		// End Wave-Screen Display
		if (PlayerPrefs.HasKey("BossBattle")) {
			if (!Fader.@out) {
				Fader.StartCoroutine(Fader.FadeOut());
			}
			yield return new WaitForSeconds(1.2f);
			Application.LoadLevel("MainMenu");
		}
		else {
			pauseMenu.AlwaysOff();		// would go together with next fadeinandsendmessage
			// After a regular or survival wave the screen fades out for 2 s. After a story boss
			// below stage 5, the ClearHack scene is loaded.
			if (wave < numWaves[tempStage] || survivalMode) {						// or survival is on
				print("End of wave FadeOut!");
				if (!Fader.@out) {
					Fader.StartCoroutine(Fader.FadeOut());
				}
				yield return new WaitForSeconds (2f);
			}
			else if(stage < 5) {
				Application.LoadLevel("ClearHack");
			}
			// has to be here
			Autosave();		// for wave & stage info
		}
	}
	
	public IEnumerator StartBossBattle() {
		print("Boss Battle!");
		// inBossBattle lets GameLost pick the boss death movie. SelfDestruct is sent to every
		// child of enemyGroup that handles it, which clears the remaining regular enemies.
		inBossBattle = true;
		enemyGroup.BroadcastMessage("SelfDestruct",SendMessageOptions.DontRequireReceiver);
		
		print("GarbageCollectUnusedAssets!");
		
		// For stages 2 to 4, the ammo of the boss weapon's slot is remembered before the slot is
		// filled and is put back after the fight. Stage 5 sets slot 9 and does not restore it.
		var saveAmmoAmount = 0;
		var saveAmmoClip = 0;
		switch (stage) {
			case 1:
				PlayerPrefs.SetInt("Weapon6Unlocked",1);
				break;
			case 2:
				PlayerPrefs.SetInt("Weapon7Unlocked",1);
				
				WeaponController.ChangeSecondaryWeapon(6);
				saveAmmoAmount = WeaponController.ammoAmount[6];
				saveAmmoClip = WeaponController.ammoClip[6];
				
				// Equip Vulcan magnum ammo
				WeaponController.ammoClip[6] = 999;
				WeaponController.ammoAmount[6] = 9999;
				
				break;
			case 3:
				PlayerPrefs.SetInt("Weapon8Unlocked",1);
				
				WeaponController.ChangeSecondaryWeapon(7);
				saveAmmoAmount = WeaponController.ammoAmount[7];
				saveAmmoClip = WeaponController.ammoClip[7];
				// Equip Nuke ammo
				WeaponController.ammoClip[7] = 9999;
				WeaponController.ammoAmount[7] = 0;
				
				break;
			case 4:
				PlayerPrefs.SetInt("Weapon9Unlocked",1);
				
				WeaponController.ChangeSecondaryWeapon(8);
				saveAmmoAmount = WeaponController.ammoAmount[8];
				saveAmmoClip = WeaponController.ammoClip[8];
				// Equip Laser ammo
				WeaponController.ammoClip[8] = 9999;
				WeaponController.ammoAmount[8] = 0;
				
				break;
			case 5:
				PlayerPrefs.SetInt("Weapon10Unlocked",1);
				
				WeaponController.ChangeSecondaryWeapon(9);
				
				WeaponController.ammoClip[9] = 2;				
				WeaponController.ammoAmount[9] = 9999;
				
				break;
		}
	
		// need array of all prefab names to make this work

		GameObject boss = (GameObject)Instantiate (Resources.Load("Bosses/"+bossPrefabNames[stage-1]), Vector3.zero, Quaternion.identity);
		BOSS bossScript = (BOSS)boss.GetComponent("BOSS");
		bossScript.avatar = avatar;
		bossScript.nmeGroup = enemyGroup;
		bossScript.WeaponController = WeaponController;
		
		// Starts SwapWeapon(true), and on every stage but 1 also SwapWeapon(false); each runs as
		// its own coroutine.
		WeaponController.StartCoroutine(WeaponController.SwapWeapon(true));
		if (stage != 1) {WeaponController.StartCoroutine(WeaponController.SwapWeapon(false));}
		yield return bossScript.StartCoroutine(bossScript.StartBossBattle());
		
		//unlock achievements
		if(!PlayerPrefs.HasKey("BossBattle")) { //no achievement from easy mode entrance
		if (difficulty == 1) {
			switch(stage) {
				case 1:
					openFeint.SendMessage("UnlockAchievement","99724");
					break;
				case 2:
					openFeint.SendMessage("UnlockAchievement","99744");
					break;
				case 3:
					openFeint.SendMessage("UnlockAchievement","99764");
					break;
				case 4:
					openFeint.SendMessage("UnlockAchievement","99784");
					break;
				case 5:
					openFeint.SendMessage("UnlockAchievement","99804");
					break;
			}
		}
		else if (difficulty == 2) {
			switch(stage) {
				case 1:
					openFeint.SendMessage("UnlockAchievement","99734");
					break;
				case 2:
					openFeint.SendMessage("UnlockAchievement","99754");
					break;
				case 3:
					openFeint.SendMessage("UnlockAchievement","99774");
					break;
				case 4:
					openFeint.SendMessage("UnlockAchievement","99794");
					break;
				case 5:
					openFeint.SendMessage("UnlockAchievement","99814");
					break;
			}
		}
		}
			
		switch (stage) {
			case 2:
				WeaponController.ammoAmount[6] = saveAmmoAmount;
				WeaponController.ammoClip[6] = saveAmmoClip;
				break;
			case 3:
				WeaponController.ammoAmount[7] = saveAmmoAmount;
				WeaponController.ammoClip[7] = saveAmmoClip;
				break;
			case 4:
				// stop laser sound
				avatar.weaponScript[8].audio.Stop();
				avatar.weaponScript[8].audio.loop = false;
				// The looping audio of weapon script 8 was stopped just above; now the remembered
				// ammo of slot 8 is put back.
				WeaponController.ammoAmount[8] = saveAmmoAmount;
				WeaponController.ammoClip[8] = saveAmmoClip;
				break;
		}
		
		// Fades out over 1 s and waits for the fade before restoring the camera and removing the
		// boss.
		Fader.StartCoroutine(Fader.FadeOut(1f));
		yield return new WaitForSeconds(1f);
		
		avatar.SetVerticalCameraMovement(false);
		
		print("Boss Battle over");
		// Records the boss as beaten for this stage.
		PlayerPrefs.SetInt("Boss"+stage+"Unlocked", 1);
		inBossBattle = false;
		Destroy(boss);
	}

	/// <summary>
	/// Coroutine form that also resets the wave counters afterwards.
	/// </summary>
	public IEnumerator UpdateStatistics() { yield return UpdateStatistics(true); }
	
	public bool UpdateStatistics(bool reset) {
		// Adds this wave's counters to the persistent Stats* totals and to the in-memory totals
		// used for leaderboard scores and the kill display. Calling it twice for the same wave
		// counts that wave twice.
		PlayerPrefs.SetInt("StatsNumSpawned", PlayerPrefs.GetInt("StatsNumSpawned") + numSpawned);
		PlayerPrefs.SetInt("StatsNumKilled", PlayerPrefs.GetInt("StatsNumKilled") + numKilled);
		PlayerPrefs.SetInt("StatsNumSpeedbearsKilled", PlayerPrefs.GetInt("StatsNumSpeedbearsKilled") + numSpeedbearsKilled);
		PlayerPrefs.SetInt("StatsNumGiantsKilled", PlayerPrefs.GetInt("StatsNumGiantsKilled") + numGiantsKilled);
		PlayerPrefs.SetInt("StatsNumShotsFired", PlayerPrefs.GetInt("StatsNumShotsFired") + numShotsFired);
		PlayerPrefs.SetInt("StatsNumHits", PlayerPrefs.GetInt("StatsNumHits") + numHits);
		PlayerPrefs.SetInt("StatsNumHeadshots", PlayerPrefs.GetInt("StatsNumHeadshots") + numHeadshots);
	
		// total
		totalNumSpawned += numSpawned;
		totalNumKilled += numKilled;
		totalNumSpeedbearsKilled += numSpeedbearsKilled;
		totalNumGiantsKilled += numGiantsKilled;
		
		totalNumShotsFired += numShotsFired;
		totalNumHits += numHits;
		totalNumHeadshots += numHeadshots;
		
		if (reset) {
			ResetWaveStatistics();
		}
		
		return true;
	}

	public void ResetWaveStatistics () {
		numEnemies = 0;
		numSpawned = 0;
		numKilled = 0;
		numSpeedbearsKilled = 0;
		numGiantsKilled = 0;
		
		numShotsFired = 0;
		numHits = 0;
		numHeadshots = 0;
	}
	
	
	public IEnumerator PlayCutsceneMovie(int id) {
		// An empty name skips both the movie and the music fade.
		if (movieNames[id] != string.Empty) {
			// fade out music
			if (MusicController.audio.isPlaying) {
				// Starts a 1 s music fade and waits 1.6 s so the fade has finished before the
				// movie begins.
				MusicController.StartCoroutine(MusicController.FadeOutMusic(1f));
				yield return new WaitForSeconds(0.9f + 0.7f);
			}
			// GUI Camera for drawing Movies
			CameraController.ToggleMenuMode();
			GameObject mP = (GameObject)Instantiate(moviePlayerPrefab, Vector3.zero, Quaternion.identity);
			MoviePlayer mPC = (MoviePlayer)mP.GetComponent("MoviePlayer");
			
			// actual PlayMovie
			print("Playing Cutscene Movie!");
			// Waits until MoviePlayer.PlayMovie has finished.
			yield return mPC.StartCoroutine(mPC.PlayMovie(movieNames[id]));
			
			// fix camera shit
			yield return new WaitForSeconds (0.5f);
			CameraController.ToggleMenuMode();
			
			print("Back from Cutscene!");
		}
	}
	
	public IEnumerator PlayDeathMovie(int id) {
		Debug.Log("In PlayDeathMovie");
		Debug.Log("deathMovieNames[id]: "+id+" "+deathMovieNames[id]);
		// Works like the cutscene path but does not fade the music first.
		if (deathMovieNames[id] != string.Empty) {
			Debug.Log("In IF statement");
			// GUI Camera for drawing Movies
			Debug.Log("Cam controller");
			CameraController.ToggleMenuMode();
			Debug.Log("Instantiate movie player");GameObject mP = (GameObject)Instantiate(moviePlayerPrefab, Vector3.zero, Quaternion.identity);
			MoviePlayer mPC = (MoviePlayer)mP.GetComponent("MoviePlayer");
			
			// actual PlayMovie
			Debug.Log("Play Movie");
			yield return mPC.StartCoroutine(mPC.PlayMovie(deathMovieNames[id]));
			
			// fix camera shit
			yield return new WaitForSeconds (0.5f);
			CameraController.ToggleMenuMode();
			
			print("Back from Cutscene!");	
		}
	}
	
	public IEnumerator PlayBossMovie(int id) {
		// Unlike the other movie methods, this one leaves camera menu mode alone and waits 0.9 s
		// after starting a 0.5 s music fade.
		if (bossMovieNames[id] != string.Empty) {
			// fade out music
			if (MusicController.audio.isPlaying) {
				MusicController.StartCoroutine(MusicController.FadeOutMusic(0.5f));
				yield return new WaitForSeconds(0.9f);
			}
			GameObject mP = (GameObject)Instantiate(moviePlayerPrefab, Vector3.zero, Quaternion.identity);
			MoviePlayer mPC = (MoviePlayer)mP.GetComponent("MoviePlayer");
			
			// actual PlayMovie
			print("Playing Boss Movie!");
			yield return mPC.StartCoroutine(mPC.PlayMovie(bossMovieNames[id]));
			
			// fix camera shit
			yield return new WaitForSeconds (0.5f);

			print("Back from Boss Introduction Cutscene!");
		}
	}

	public IEnumerator GameLost() {
		// stop laser sound
		avatar.weaponScript[8].audio.Stop();
		avatar.weaponScript[8].audio.loop = false;
		
		WeaponController.StartCoroutine(WeaponController.SwapWeapon(true));	// equip oo stage1 weapon for menu in stage2 use coroutine for faster storage device access
		pauseMenu.AlwaysOff();
		
		numSpawned += 5;	// added so that more objects are released
		
		// The 5 added above also goes into StatsNumSpawned and totalNumSpawned through this
		// update.
		yield return UpdateStatistics(false);
		// === Delete Savegame ===
		PlayerPrefs.DeleteKey("SaveGameExists");
		PlayerPrefs.DeleteKey("Weapon1Unlocked");
		PlayerPrefs.DeleteKey("Weapon2Unlocked");
		PlayerPrefs.DeleteKey("Weapon3Unlocked");
		PlayerPrefs.DeleteKey("Weapon4Unlocked");
		PlayerPrefs.DeleteKey("Weapon5Unlocked");
		PlayerPrefs.DeleteKey("Weapon6Unlocked");
		PlayerPrefs.DeleteKey("Weapon7Unlocked");
		PlayerPrefs.DeleteKey("Weapon8Unlocked");
		PlayerPrefs.DeleteKey("Weapon9Unlocked");
		
		// create restart point (unless survival)
		if (!survivalMode && !PlayerPrefs.HasKey("BossBattle")) {
			CreateRestartPoint();
		}
				
		// ==== send stats to openfeint leaderboard ====
		
		if(survivalMode && PlayerPrefs.GetInt("GodMode")!=1) {	
			// The first score weights speedbears by 2 and giants by 10: 100 kills, 10 speedbears
			// and 2 giants give 140. perVal is hit accuracy, capped at 1, and stays 1 when no shot
			// was fired.
			float perVal = 1.0f;
			if (totalNumShotsFired > 0) {
				perVal = (float)totalNumHits/(float)totalNumShotsFired;
				if(!(perVal <= 1)) {perVal = 1.0f;}
			}			
			// balancing: kills (speedbear = 1.5kills; gonner = 10 kills; ) ; headshots total no balancing;      
            openFeint.SendMessage("SubmitScore", totalNumKilled+totalNumSpeedbearsKilled*2+totalNumGiantsKilled*10);
            yield return new WaitForSeconds(0.3f);
            // The second score scales the first by accuracy and adds headshots: 140 at 50%
            // accuracy with 30 headshots gives 100.
            openFeint.SendMessage("SubmitScore2", (totalNumKilled+totalNumSpeedbearsKilled*2+totalNumGiantsKilled*10)*perVal+totalNumHeadshots);
            yield return new WaitForSeconds(0.3f);
            openFeint.SendMessage("SubmitScore3", totalNumHeadshots);
            yield return new WaitForSeconds(1.3f);
        }
        // In god mode no scores are sent; a challenge message is sent instead.
        if (PlayerPrefs.GetInt("GodMode")==1) {openFeint.SendMessage("SendChallenge");}
		
		Fader.StartCoroutine(Fader.FadeOut());
		Weapon.Disable();
		
		// The fade has started, the weapon is off, and the whole enemy group is removed before the
		// 1.5 s wait.
		Destroy(enemyGroup.gameObject);
		
		yield return new WaitForSeconds (1.5f);
		
		// Death movie id: 0 normally, the stage number when dying in a boss fight, and 6 for the
		// alternate stage 4 death, whose key is then consumed. Zombie mode always forces 5,
		// overriding the others.
		int cutSceneID = 0;
		Debug.Log("ASGFJWAREGFERWIAJGFREIWGNVIREWAN : "+inBossBattle.ToString());
		if(inBossBattle) {
			cutSceneID = stage;
			if(stage == 4 && PlayerPrefs.HasKey("AlternateDeath")) {
				cutSceneID = 6;
				PlayerPrefs.DeleteKey("AlternateDeath");
			}
			Debug.Log ("PlayDeathMovie cutsceneid: "+cutSceneID);
			
		}
		
		if(PlayerPrefs.GetInt("Zombie") == 1) {
			cutSceneID = 5;
		}
		
		yield return StartCoroutine(PlayDeathMovie(cutSceneID));
		
		// ====TOP 10====
		if(survivalMode) {
			yield return StartCoroutine(ShowEndScreen());
		}
		
		Debug.Log("quit rather than reload menu");
		Application.LoadLevel("MainMenu");
		
		
	}
	
	public IEnumerator GameWon() {
		PlayerPrefs.SetInt("LoseCutScenes.mp4",1); // needs to be played, if won all movies have now been played
		pauseMenu.AlwaysOff();
		introText.DisplayText("GAME COMPLETE");
		
		// Winning unlocks survival, which Awake checks on later runs.
		PlayerPrefs.SetInt("UnlockSurvivalMode", 1);
	
		// Delete Savegame (can be overwritten here because game is won)
		PlayerPrefs.DeleteKey("SaveGameExists");
		PlayerPrefs.DeleteKey("Weapon1Unlocked");
		PlayerPrefs.DeleteKey("Weapon2Unlocked");
		PlayerPrefs.DeleteKey("Weapon3Unlocked");
		PlayerPrefs.DeleteKey("Weapon4Unlocked");
		PlayerPrefs.DeleteKey("Weapon5Unlocked");
		print("End of Game");
		
		yield return new WaitForSeconds(3f);
		
		// Story wins play cutscene 5 after the 3 s pause.
		if (!survivalMode) {
			yield return StartCoroutine(PlayCutsceneMovie(5));
		}
		// Sets a pref key named after each of entries 0 to 6 of deathMovieNames to 1, so the array
		// must hold seven entries.
		for (int i = 0;i < 7;i++) {
			PlayerPrefs.SetInt(deathMovieNames[i], 1);
		}
		Application.LoadLevel("MainMenu");
	}
	
	public IEnumerator ShowEndScreen() {
		Debug.Log("showing end screen");
		GameObject endScreen = (GameObject)Instantiate(Resources.Load("ALL/GUI/EndScreen"));
		// The end screen's controller gets a reference back to this object. After its Initialize
		// the fader fades in, and the loop checks eSC.on every 0.5 s until the screen switches
		// itself off, then waits for the fade-out.
		if (endScreen) {
			endScreenController eSC = (endScreenController)endScreen.GetComponent("endScreenController");
			if (eSC) {
				eSC.GC = this;
				yield return eSC.Initialize();
				Fader.StartCoroutine(Fader.FadeIn());
				while(eSC.on) {
					yield return new WaitForSeconds(0.5f);
				}
				yield return Fader.StartCoroutine(Fader.FadeOut());
			}
		}
		Debug.Log("leaving end screen");
	}
	
	
	
	public void SpawnEnemy() {
		// At the cap nothing happens and numSpawned does not change, so StartWave simply tries
		// again on the next tick.
		if(numEnemies < maxNumEnemiesOnScreen) {
			numEnemies += 1;
			numSpawned += 1;
			
			// Random.Range with ints excludes the upper bound, so spawnRange[stage-1] = 3 picks
			// spawnpoints 0 to 2. Stages beyond the spawnRange array use every spawnpoint.
			currentSpawnRange = Level.spawnpoints.Length;
			if (stage <= spawnRange.Length) {
				currentSpawnRange = spawnRange[stage-1];
			}
			GameObject enemy = (GameObject)Instantiate(enemyPrefabs[Random.Range(0, enemyPrefabs.Length)], Level.spawnpoints[Random.Range(0, currentSpawnRange)].position, Quaternion.identity);
			enemy.transform.parent = enemyGroup;
			EnemyController enemyController = (EnemyController)enemy.GetComponent("EnemyController");
			enemyController.GC = this;
			enemyController.AudioController = AudioController;
			enemyController.level = Level;
			// random enemy size;
			enemy.transform.localScale = enemy.transform.localScale + enemy.transform.localScale * Random.Range(-maxEnemySizeVar,maxEnemySizeVar);
			
			// flip enemys randomly
			if(Random.Range(0,100) > 50) {
				Vector3 flippedScale = enemy.transform.localScale;
				flippedScale.x = flippedScale.x*-1;
				enemy.transform.localScale = flippedScale;
			}
			// speed - every stage a bit faster; later a different prefab and a faster prefab
			if (!survivalMode) {
				// The wave term is integer division and counts only once wave reaches the wave
				// count. Stage 1 gives 1.2+0.185 = 1.385, and the speed is capped at 4.
				enemyController.speed = 1.2f + wave/numWaves[stage]*0.16f + stage*0.185f;
			} else {enemyController.speed = 1.2f + wave/numWavesSurvival*0.16f + stage*0.185f;}
			if (enemyController.speed > 4.0f) {enemyController.speed = 4.0f;}
			
			// SPEEDBEAR
			if (fullVersion == true && Random.Range(0,100) < 5+difficulty) {
				enemyController.speedbear = true;
				enemyController.speed = enemyController.speed*1.7f;
				if (enemyController.speed > 5.0f) {enemyController.speed = 5.0f;}
				enemyController.SetCol(Color.blue);
			}
			
			// All references and the speed are set before StartUp runs.
			enemyController.StartCoroutine(enemyController.StartUp());
		}
	}
	
	public void SpawnGiantEnemy(bool ignoreLimits) {
		// only one at the same time, only one every maxWwavesYouHaveToSurvive, only one per stage
		if((fullVersion && giantsAlive < maxGiantsAlive) || ignoreLimits) {
			// Giants appear at (0,50,0) instead of at a spawnpoint and enter with StartUpSideways;
			// they do not raise numEnemies or numSpawned.
			GameObject enemy = (GameObject)Instantiate(enemyGiantPrefabs[Random.Range(0, enemyGiantPrefabs.Length)], new Vector3(0,50,0), Quaternion.identity);
			enemy.transform.parent = enemyGroup;
			EnemyController enemyController = (EnemyController)enemy.GetComponent("EnemyController");
			enemyController.GC = this;
			enemyController.AudioController = AudioController;
			enemyController.level = Level;
			
			// flip enemys randomly
			if(Random.Range(0,100) > 50) {
				Vector3 flippedScale = enemy.transform.localScale;
				flippedScale.x = flippedScale.x*-1;
				enemy.transform.localScale = flippedScale;
			}

			enemyController.StartCoroutine(enemyController.StartUpSideways());
			giantsAlive += 1;
			// In the free version, a giant forced in with ignoreLimits gets 99999 health.
			if (!fullVersion) {
				if (ignoreLimits) {
					enemyController.health = 99999;
				}
			}
		}
	}
	
	/// <summary>
	/// The overload used by the spawn loop, which keeps the limits.
	/// </summary>
	public void SpawnGiantEnemy() {
		SpawnGiantEnemy(false);
	}
	
	public void KillEnemy (int typeOfEnemy) {
		// Type 1 is a regular kill, 2 a speedbear and 10 a giant. Any positive type lowers
		// numEnemies, and type 0 only refreshes the display.
		if (typeOfEnemy > 0) {
			numEnemies -= 1;
		}
		if (typeOfEnemy == 1) {
			numKilled += 1;
		}
		else if (typeOfEnemy == 2 ) {
			numSpeedbearsKilled += 1;
		}
		else if (typeOfEnemy == 10) {
			numGiantsKilled += 1;
		}
		// Shows the same weighting as the survival score, over the totals plus the current wave:
		// 40 kills and 3 speedbears show 46.
		killCounter.Display(""+(totalNumKilled + numKilled +(totalNumSpeedbearsKilled + numSpeedbearsKilled) *2 + (totalNumGiantsKilled + numGiantsKilled) *10));
	}
	
	// ********************************************************** Autosave
	public int Autosave() {
		// Writes the current stage and wave, difficulty, running totals, wave times cut to whole
		// seconds, weapon unlocks, ammo, weapons and health under the keys LoadSavegame reads.
		print("Saving...");
		PlayerPrefs.SetInt("SaveStage", stage);
		print("Stage "+stage);
		PlayerPrefs.SetInt("SaveWave", wave);
		print("Wave "+wave);
		PlayerPrefs.SetInt("SaveDifficulty", difficulty);
		// The survival flag is removed for story games, so a story save never loads as survival.
		if (survivalMode) {PlayerPrefs.SetInt("SaveSurvivalMode", 1);}
		else if (PlayerPrefs.HasKey("SaveSurvivalMode")) {PlayerPrefs.DeleteKey("SaveSurvivalMode");}
		PlayerPrefs.SetInt("SaveTotalNumSpawned", totalNumSpawned);
		PlayerPrefs.SetInt("SaveTotalNumKilled", totalNumKilled);
		PlayerPrefs.SetInt("SaveTotalNumSpeedbearsKilled", totalNumSpeedbearsKilled);
		PlayerPrefs.SetInt("SaveTotalNumGiantsKilled", totalNumGiantsKilled);
		PlayerPrefs.SetInt("SaveTotalNumShotsFired", totalNumShotsFired);
		PlayerPrefs.SetInt("SaveTotalNumHits", totalNumHits);
		PlayerPrefs.SetInt("SaveTotalNumHeadshots", totalNumHeadshots);
		for (var i=0;i<waveTimes.Length;i++) {
			PlayerPrefs.SetInt("SaveWaveTime"+i, (int)waveTimes[i]);
		}
		
		// Each SaveWeaponN key mirrors whether WeaponN is unlocked at this moment.
		if (PlayerPrefs.HasKey("Weapon1Unlocked")) {PlayerPrefs.SetInt("SaveWeapon1Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon1Unlocked");}
		if (PlayerPrefs.HasKey("Weapon2Unlocked")) {PlayerPrefs.SetInt("SaveWeapon2Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon2Unlocked");}
		if (PlayerPrefs.HasKey("Weapon3Unlocked")) {PlayerPrefs.SetInt("SaveWeapon3Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon3Unlocked");}
		if (PlayerPrefs.HasKey("Weapon4Unlocked")) {PlayerPrefs.SetInt("SaveWeapon4Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon4Unlocked");}
		if (PlayerPrefs.HasKey("Weapon5Unlocked")) {PlayerPrefs.SetInt("SaveWeapon5Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon5Unlocked");}
		
		if (PlayerPrefs.HasKey("Weapon6Unlocked")) {PlayerPrefs.SetInt("SaveWeapon6Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon6Unlocked");}
		if (PlayerPrefs.HasKey("Weapon7Unlocked")) {PlayerPrefs.SetInt("SaveWeapon7Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon7Unlocked");}
		if (PlayerPrefs.HasKey("Weapon8Unlocked")) {PlayerPrefs.SetInt("SaveWeapon8Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon8Unlocked");}
		if (PlayerPrefs.HasKey("Weapon9Unlocked")) {PlayerPrefs.SetInt("SaveWeapon9Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon9Unlocked");}
		
		for(var i=0;i<Weapon.WeaponController.ammoAmount.Length;i++) {
			PlayerPrefs.SetInt("SaveAmmoAmount"+i, Weapon.WeaponController.ammoAmount[i]);
			PlayerPrefs.SetInt("SaveAmmoClip"+i, Weapon.WeaponController.ammoClip[i]);
		}
		
		PlayerPrefs.SetInt("SaveActiveWeapon", Weapon.WeaponController.activeWeapon);
		PlayerPrefs.SetInt("SaveSecondaryWeapon", Weapon.WeaponController.secondaryWeapon);
		PlayerPrefs.SetInt("SaveHealth", avatar.health);
		// ammoClip[11] is saved as the unicorn kill count and restored into the same slot.
		PlayerPrefs.SetInt("SaveUnicornKillsLeft", WeaponController.ammoClip[11]);
		
		// Written last, so SaveGameExists is set only after every other key has been written.
		PlayerPrefs.SetInt("SaveGameExists", 1);
		
		print("...Savegame Created!");
		return 0;
	}
	
	// ********************************************************** Load
	public bool LoadSavegame() {
		print("Loading...");
		if (PlayerPrefs.HasKey("SaveSurvivalMode")) {
			survivalMode = true;
			print("You're playing in Survival Mode");
		}
		// Minus one because StartStage adds one before loading, so a save at stage 2 resumes stage
		// 2.
		stage = PlayerPrefs.GetInt("SaveStage")-1;
		print("Stage "+stage);
		
		waveOverwrite = PlayerPrefs.GetInt("SaveWave");
		print("Wave "+waveOverwrite);
		
		// == CHECK NUMWAVES
		if (!survivalMode) {
			// A save taken after a stage's last wave moves on to the next stage from wave 0. For
			// example, SaveStage 2, SaveWave 4 and numWaves[2] = 4 give stage 2 and waveOverwrite
			// 0, and StartStage then plays stage 3.
			if(waveOverwrite >= numWaves[stage+1]) {
				stage += 1;
				waveOverwrite = 0;
			}
		}
		else if(waveOverwrite >= numWavesSurvival) {
				stage += 1;
				waveOverwrite = 0;
		}
		// == CHECK ==
		
		print("Stage "+stage+", Wave "+waveOverwrite);
		if (PlayerPrefs.HasKey("SaveDifficulty")) {
			difficulty = PlayerPrefs.GetInt("SaveDifficulty");
		}
		// Not awaited: difficultyFactor is set in the coroutine's first step, before it yields.
		StartCoroutine(SetDifficulty());
		
		totalNumSpawned = PlayerPrefs.GetInt("SaveTotalNumSpawned");
		totalNumKilled = PlayerPrefs.GetInt("SaveTotalNumKilled");
		totalNumSpeedbearsKilled = PlayerPrefs.GetInt("SaveTotalNumSpeedbearsKilled");
		totalNumGiantsKilled = PlayerPrefs.GetInt("SaveTotalNumGiantsKilled");
		totalNumShotsFired = PlayerPrefs.GetInt("SaveTotalNumShotsFired");
		totalNumHits = PlayerPrefs.GetInt("SaveTotalNumHits");
		totalNumHeadshots = PlayerPrefs.GetInt("SaveTotalNumHeadshots");
		if (!survivalMode) {
			// Sized for the stage about to be played, so saved times beyond its wave count are
			// ignored and missing ones read as 0.
			waveTimes = new float[numWaves[stage+1]];
		} else {
			waveTimes = new float[numWavesSurvival];
		}
		for (var i=0;i<waveTimes.Length;i++) {
			waveTimes[i] = PlayerPrefs.GetInt("SaveWaveTime"+i);
		}
		
		if (PlayerPrefs.HasKey("SaveWeapon1Unlocked")) {PlayerPrefs.SetInt("Weapon1Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("Weapon1Unlocked");}
		if (PlayerPrefs.HasKey("SaveWeapon2Unlocked")) {PlayerPrefs.SetInt("Weapon2Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("Weapon2Unlocked");}
		if (PlayerPrefs.HasKey("SaveWeapon3Unlocked")) {PlayerPrefs.SetInt("Weapon3Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("Weapon3Unlocked");}
		if (PlayerPrefs.HasKey("SaveWeapon4Unlocked")) {PlayerPrefs.SetInt("Weapon4Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("Weapon4Unlocked");}
		if (PlayerPrefs.HasKey("SaveWeapon5Unlocked")) {PlayerPrefs.SetInt("Weapon5Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("Weapon5Unlocked");}
		if (PlayerPrefs.HasKey("SaveWeapon6Unlocked")) {PlayerPrefs.SetInt("Weapon6Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("Weapon6Unlocked");}
		if (PlayerPrefs.HasKey("SaveWeapon7Unlocked")) {PlayerPrefs.SetInt("Weapon7Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("Weapon7Unlocked");}
		if (PlayerPrefs.HasKey("SaveWeapon8Unlocked")) {PlayerPrefs.SetInt("Weapon8Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("Weapon8Unlocked");}
		if (PlayerPrefs.HasKey("SaveWeapon9Unlocked")) {PlayerPrefs.SetInt("Weapon9Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("Weapon9Unlocked");}
		
		// Restores as many ammo slots as the current WeaponController has.
		for(var i=0;i<Weapon.WeaponController.ammoAmount.Length;i++) {
			Weapon.WeaponController.ammoAmount[i] = PlayerPrefs.GetInt("SaveAmmoAmount"+i);
			Weapon.WeaponController.ammoClip[i] = PlayerPrefs.GetInt("SaveAmmoClip"+i);
		}
		Weapon.WeaponController.activeWeapon = PlayerPrefs.GetInt("SaveActiveWeapon");
		Weapon.WeaponController.secondaryWeapon = PlayerPrefs.GetInt("SaveSecondaryWeapon");
		Weapon.WeaponController.RefreshDisplay();
		avatar.health = PlayerPrefs.GetInt("SaveHealth");
		// ModifyHealthBy(0) applies the loaded health without changing it.
		avatar.ModifyHealthBy(0);
		
		// this needed for weapon cooldown
		WeaponController.ammoClip[11] = PlayerPrefs.GetInt("SaveUnicornKillsLeft");
		
		print("...Loading Complete!");
		return true;
	}
	
	public void CreateRestartPoint() {
		// without the health, but activeWeapon <= 2, also without survival
		float temp = 999.9f;
		
		print("Saving Restart point...");
		// Saves the current stage rather than stage-1, so LoadSavegame restarts this same stage.
		PlayerPrefs.SetInt("SaveStage", stage);
		print("Stage "+stage);
		// A death in the boss wave saves numWaves[stage]-1, so the restart goes straight to the
		// boss; any other death restarts the stage from wave 0.
		if (wave == numWaves[stage]) {PlayerPrefs.SetInt("SaveWave", numWaves[stage]-1); print("Wave "+wave);}
		else {PlayerPrefs.SetInt("SaveWave", 0); print("Wave "+wave);}
		if (PlayerPrefs.HasKey("SaveSurvivalMode")) {PlayerPrefs.DeleteKey("SaveSurvivalMode");}
		PlayerPrefs.SetInt("SaveDifficulty", difficulty);
		// Totals restart from zero, and every wave time is set to 999.
		PlayerPrefs.SetInt("SaveTotalNumSpawned", 0);
		PlayerPrefs.SetInt("SaveTotalNumKilled", 0);
		PlayerPrefs.SetInt("SaveTotalNumSpeedbearsKilled", 0);
		PlayerPrefs.SetInt("SaveTotalNumGiantsKilled", 0);
		
		PlayerPrefs.SetInt("SaveTotalNumShotsFired", 0);
		PlayerPrefs.SetInt("SaveTotalNumHits", 0);
		PlayerPrefs.SetInt("SaveTotalNumHeadshots", 0);
		for (var i=0;i<waveTimes.Length;i++) {
			PlayerPrefs.SetInt("SaveWaveTime"+i, (int)temp);
		}
		
		if (PlayerPrefs.HasKey("Weapon1Unlocked")) {PlayerPrefs.SetInt("SaveWeapon1Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon1Unlocked");}
		if (PlayerPrefs.HasKey("Weapon2Unlocked")) {PlayerPrefs.SetInt("SaveWeapon2Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon2Unlocked");}
		if (PlayerPrefs.HasKey("Weapon3Unlocked")) {PlayerPrefs.SetInt("SaveWeapon3Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon3Unlocked");}
		if (PlayerPrefs.HasKey("Weapon4Unlocked")) {PlayerPrefs.SetInt("SaveWeapon4Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon4Unlocked");}
		if (PlayerPrefs.HasKey("Weapon5Unlocked")) {PlayerPrefs.SetInt("SaveWeapon5Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon5Unlocked");}
		if (PlayerPrefs.HasKey("Weapon6Unlocked")) {PlayerPrefs.SetInt("SaveWeapon6Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon6Unlocked");}
		if (PlayerPrefs.HasKey("Weapon7Unlocked")) {PlayerPrefs.SetInt("SaveWeapon7Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon7Unlocked");}
		if (PlayerPrefs.HasKey("Weapon8Unlocked")) {PlayerPrefs.SetInt("SaveWeapon8Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon8Unlocked");}
		if (PlayerPrefs.HasKey("Weapon9Unlocked")) {PlayerPrefs.SetInt("SaveWeapon9Unlocked", 1);}
		else {PlayerPrefs.DeleteKey("SaveWeapon9Unlocked");}
		
		// The restart begins with the starting loadout: active weapon 0, secondary weapon 1, full
		// health and no unicorn kills.
		PlayerPrefs.SetInt("SaveActiveWeapon", 0);
		PlayerPrefs.SetInt("SaveSecondaryWeapon", 1);
		PlayerPrefs.SetInt("SaveHealth", 100);
		PlayerPrefs.SetInt("SaveUnicornKillsLeft", 0);
		PlayerPrefs.SetInt("SaveGameExists", 1);
		print("...Restart Point Created!");
	}
	
	// ********************************************************** Difficulty
	public IEnumerator SetDifficulty() {
		// Waits for WDiff to finish its own setup for the same difficulty.
		difficultyFactor = difficultyFactors[difficulty];
		yield return WDiff.SetDifficulty(difficulty);
	}
	
	// ********************************************************** BuyMenu
	public IEnumerator DisplayBuyMenu() {
		// The weapon is off and the field is cleared while the menu loads from ALL/GUI under
		// buyMenuName.
		Weapon.Disable();
		enemyGroup.BroadcastMessage("SelfDestruct",SendMessageOptions.DontRequireReceiver);
		
		GameObject bM = (GameObject)Instantiate(Resources.Load("ALL/GUI/"+buyMenuName), new Vector3(0,0,0), Quaternion.identity);
		BuyMenu bMS = (BuyMenu)bM.GetComponent("BuyMenu");
		bMS.GC = this;
		
		//wait for script
		Debug.Log(bM);		
		bMS.Initialize();
		
		bMS.StartCoroutine(bMS.ShowMenu());
		
		// Unity's destroyed-object check makes bM false once the menu has destroyed itself.
		while(bM) {
			yield return new WaitForSeconds(0.5f);
		}
		print("buyMenu was closed");
		Weapon.Enable();
	}
	
	public IEnumerator FlashRed() {
		// Shows the red flash texture for 0.1 s.
		redFlash.enabled = true;
		yield return new WaitForSeconds (0.1f);
		redFlash.enabled = false;
	}
	
	/// PAUSE SYSTEM
	public void Pause() {
		Weapon.Disable();
		// A time scale of 0 also stops WaitForSeconds in all running coroutines.
		Time.timeScale = 0;
		
		print ("##PAUSE##");
	}
	
	public void Unpause() {
		StartCoroutine(Unpause(0f));
	}
	
	public IEnumerator Unpause(float weaponDelay) {
		// re-enable the time and the character
		Time.timeScale = 1;
		print ("##UNPAUSE##");
		
		// AVOID RELOAD BECAUSE OF SHOOT STATE
		yield return new WaitForSeconds (weaponDelay);
		Weapon.Enable();
	}
	
	// Particles System
	public void ParticleSwitch (bool val) {
		// Only stores the flag for other code to read.
		if(val) {
			particlesOn = true;
		}
		else{
			particlesOn = false;
		}
	}
}
