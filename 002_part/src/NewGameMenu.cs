/*
 * Sets the PlayerPrefs keys that choose game mode, difficulty and starting stage, then loads the
 * "Game" scene. The difficulty handlers, boss-trial handlers and survival entries each write keys
 * such as Difficulty, Survival, Zombie, StartAtStage and BossBattle. Story and boss entries all
 * run PlayStory, which plays the tutorial and the intro movie depending on which keys exist. The
 * difficulty and boss foldouts replace each other: showing one slides the other away and turns its
 * buttons off. Back, Info and each play coroutine call Deactivate first, and every play path wipes
 * saved progress through DeleteSavegame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class NewGameMenu : MonoBehaviour
{
	/// <summary>
	/// Initialize greys this button unless the UnlockSurvivalMode key exists.
	/// </summary>
	public Button survivalButton;

	public int startStage;

	public ButtonProcessor buttons;

	public MouseControl mouse;

	public MenuController MenuController;

	public MoviePlayer MoviePlayer;

	public TEMP_StageSelection tempStageSel;

	public GameObject bossFoldout;

	public ButtonProcessor bossButtons;

	/// <summary>
	/// Sized to five in the constructor; the Boss1 to Boss5 handlers pass boss IDs 0 to 4.
	/// </summary>
	public Button[] bossIButtons;

	public GameObject difficultyFoldout;

	public ButtonProcessor difficultyButtons;

	public GUIStyle levelSelectFontSmall;

	public GUIStyle levelSelectFont;

	public NewGameMenu()
	{
		bossIButtons = new Button[5];
	}

	public virtual void Start()
	{
		// The (bool) cast is Unity's existence check, so the warning prints only on the start menu
		// when no MoviePlayer is assigned.
		if (MenuController.startMenu && !(bool)MoviePlayer)
		{
			print("WARNING - THIS SHOULD NOT HAPPEN: MoviePlayer unassigned in Main Menu!!!");
		}
		Initialize();
		// Clears leftover boss-battle keys so returning to the menu after a boss fight does not
		// make the next story run skip the movie or start at a boss stage; the pause menu keeps
		// those of the boss trial being played.
		if (MenuController.startMenu)
		{
			print("Deleting BossBattle and StartAtStage PlayerPrefs!");
			PlayerPrefs.DeleteKey("BossBattle");
			PlayerPrefs.DeleteKey("StartAtStage");
		}
	}

	/// <summary>
	/// Fades the level-select text in by raising its alpha 0.01 and rescheduling itself every 0.02
	/// s until alpha reaches 1; from alpha 0 that is 100 steps, about 2 seconds.
	/// </summary>
	public virtual void ChangeAlphaLevel()
	{
		float a = levelSelectFont.normal.textColor.a + 0.01f;
		// The text colour is a struct, so it is copied, changed and assigned back; setting the
		// alpha on the returned copy alone would change nothing.
		Color textColor = levelSelectFont.normal.textColor;
		textColor.a = a;
		levelSelectFont.normal.textColor = textColor;
		if (levelSelectFont.normal.textColor.a < 1f)
		{
			Invoke("ChangeAlphaLevel", 0.02f);
		}
	}

	public virtual void Initialize()
	{
		if (!PlayerPrefs.HasKey("UnlockSurvivalMode"))
		{
			survivalButton.isGrey = true;
			survivalButton.Initialize();
		}
		else
		{
			survivalButton.isGrey = false;
			survivalButton.Initialize();
		}
	}

	public virtual void Activate()
	{
		buttons.inputOK = true;
		mouse.inputOK = true;
	}

	/// <summary>
	/// Turns off all four input sources, but Activate restores only the main buttons and mouse;
	/// foldout buttons come back only when their foldout is shown again.
	/// </summary>
	public virtual void Deactivate()
	{
		buttons.inputOK = false;
		mouse.inputOK = false;
		bossButtons.inputOK = false;
		difficultyButtons.inputOK = false;
	}

	/// <summary>
	/// The foldouts are deactivated only after the one-second wait that follows MoveLeft, and then
	/// screen 0 is activated.
	/// </summary>
	public virtual IEnumerator Back()
	{
		MenuController.AC.PlaySound(0);
		Deactivate();
		MenuController.MoveLeft();
		yield return StartCoroutine(Wait.WaitForSecRealtime(1f));
		if (bossFoldout.active)
		{
			bossFoldout.SetActiveRecursively(false);
		}
		if (difficultyFoldout.active)
		{
			difficultyFoldout.SetActiveRecursively(false);
		}
		MenuController.ActivateScreen(0);
	}

	/// <summary>
	/// Slides any open foldout away with the same Move call the Show methods use to hide the other
	/// foldout, runs the tutorial, then restores main input and deactivates both foldouts.
	/// </summary>
	public virtual IEnumerator Info()
	{
		Deactivate();
		if (difficultyFoldout.active)
		{
			MenuController.MoM.StartCoroutine_Auto(MenuController.MoM.Move(difficultyFoldout.transform, 0, -1, 0.3f, false));
			difficultyButtons.inputOK = false;
		}
		if (bossFoldout.active)
		{
			MenuController.MoM.StartCoroutine_Auto(MenuController.MoM.Move(bossFoldout.transform, 0, -1, 0.3f, false));
			bossButtons.inputOK = false;
		}
		MenuController.AC.PlaySound(0);
		yield return MenuController.StartCoroutine_Auto(MenuController.Tutorial(true));
		// Once the tutorial has been viewed here, PlayStory no longer runs it before a story
		// start.
		if (!PlayerPrefs.HasKey("tutorialDone"))
		{
			PlayerPrefs.SetInt("tutorialDone", 1);
		}
		Activate();
		difficultyFoldout.SetActiveRecursively(false);
		bossFoldout.SetActiveRecursively(false);
	}

	public virtual IEnumerator PlayStory()
	{
		Deactivate();
		MenuController.AC.PlaySound(0);
		// Removes a Survival key left by an earlier survival start before the story run.
		DeleteSavegame();
		if (PlayerPrefs.HasKey("Survival"))
		{
			PlayerPrefs.DeleteKey("Survival");
		}
		// Needs an object tagged MusicController in the scene; without one, FindWithTag returns
		// null and the GetComponent call throws.
		GameObject MCGO = GameObject.FindWithTag("MusicController");
		MusicController MC = (MusicController)MCGO.GetComponent("MusicController");
		// A first story start fades the music over 0.8 s and runs the tutorial before marking it
		// done; later starts just fade the music over 1 s.
		if (!PlayerPrefs.HasKey("tutorialDone"))
		{
			MC.StartCoroutine_Auto(MC.FadeOutMusic(0.8f));
			yield return MenuController.fader.StartCoroutine_Auto(MenuController.fader.FadeOut());
			yield return MenuController.StartCoroutine_Auto(MenuController.Tutorial(false));
			PlayerPrefs.SetInt("tutorialDone", 1);
			yield return StartCoroutine(Wait.WaitForSecRealtime(0.2f));
		}
		else
		{
			MC.StartCoroutine_Auto(MC.FadeOutMusic(1f));
			yield return MenuController.fader.StartCoroutine_Auto(MenuController.fader.FadeOut());
		}
		// A boss battle or a stage picked in the level selector sets StartAtStage, which skips the
		// intro movie; a plain story run has the key removed in Start, so the movie plays.
		if (!PlayerPrefs.HasKey("StartAtStage"))
		{
			yield return MoviePlayer.StartCoroutine_Auto(MoviePlayer.PlayMovie("cutScene01_FINAL.mp4"));
			yield return new WaitForSeconds(1f);
		}
		print("starting up...");
		Application.LoadLevel("Game");
	}

	/// <summary>
	/// Survival always uses Difficulty 1, the value PlayMedium writes, and loads the scene after a
	/// fixed 2 s wait instead of waiting for the menu fader.
	/// </summary>
	public virtual IEnumerator PlaySurvival()
	{
		Deactivate();
		MenuController.AC.PlaySound(0);
		DeleteSavegame();
		GameObject MCGO = GameObject.FindWithTag("MusicController");
		MusicController MC = (MusicController)MCGO.GetComponent("MusicController");
		MC.StartCoroutine_Auto(MC.FadeOutMusic(1f));
		FadeOut();
		PlayerPrefs.SetInt("Survival", 1);
		PlayerPrefs.SetInt("Difficulty", 1);
		yield return StartCoroutine(Wait.WaitForSecRealtime(2f));
		Application.LoadLevel("Game");
	}

	public virtual IEnumerator PlayZombieSurvival()
	{
		Deactivate();
		MenuController.AC.PlaySound(0);
		DeleteSavegame();
		GameObject MCGO = GameObject.FindWithTag("MusicController");
		MusicController MC = (MusicController)MCGO.GetComponent("MusicController");
		MC.StartCoroutine_Auto(MC.FadeOutMusic(1f));
		FadeOut();
		PlayerPrefs.SetInt("Survival", 1);
		PlayerPrefs.SetInt("Difficulty", 1);
		// Only this entry sets Zombie; the rest of its flow matches PlaySurvival.
		PlayerPrefs.SetInt("Zombie", 1);
		yield return StartCoroutine(Wait.WaitForSecRealtime(2f));
		Application.LoadLevel("Game");
	}

	/// <summary>
	/// The boss ID becomes StartAtStage, so PlayStory skips the intro movie, and difficulty is
	/// forced to 2, the value PlayHard writes; Start deletes StartAtStage and BossBattle the next
	/// time the start menu loads.
	/// </summary>
	public virtual void PlayBossBattle(int bossID)
	{
		PlayerPrefs.SetInt("StartAtStage", bossID);
		Debug.Log(RuntimeServices.op_Addition("is this working.....Fighting Boss -->", bossID));
		PlayerPrefs.SetInt("BossBattle", 1);
		PlayerPrefs.SetInt("Difficulty", 2);
		StartCoroutine_Auto(PlayStory());
	}

	public virtual void Boss1()
	{
		PlayBossBattle(0);
	}

	public virtual void Boss2()
	{
		PlayBossBattle(1);
	}

	public virtual void Boss3()
	{
		PlayBossBattle(2);
	}

	public virtual void Boss4()
	{
		PlayBossBattle(3);
	}

	public virtual void Boss5()
	{
		PlayBossBattle(4);
	}

	/// <summary>
	/// Difficulty is stored as 0, 1 or 2 by PlayEasy, PlayMedium and PlayHard.
	/// </summary>
	public virtual void PlayEasy()
	{
		PlayerPrefs.SetInt("Difficulty", 0);
		StartCoroutine_Auto(PlayStory());
	}

	public virtual void PlayMedium()
	{
		PlayerPrefs.SetInt("Difficulty", 1);
		StartCoroutine_Auto(PlayStory());
	}

	public virtual void PlayHard()
	{
		PlayerPrefs.SetInt("Difficulty", 2);
		StartCoroutine_Auto(PlayStory());
	}

	/// <summary>
	/// Does nothing while the boss foldout is already open; otherwise it slides the difficulty
	/// foldout away and the boss foldout in, then deactivates the difficulty foldout 0.5 s later,
	/// after its 0.3 s slide.
	/// </summary>
	public virtual IEnumerator ShowBossTrials()
	{
		MenuController.AC.PlaySound(0);
		if (!bossFoldout.active)
		{
			if (difficultyFoldout.active)
			{
				MenuController.MoM.StartCoroutine_Auto(MenuController.MoM.Move(difficultyFoldout.transform, 0, -1, 0.3f, false));
				difficultyButtons.inputOK = false;
			}
			if (!bossFoldout.active)
			{
				bossFoldout.SetActiveRecursively(true);
			}
			MenuController.MoM.StartCoroutine_Auto(MenuController.MoM.Move(bossFoldout.transform, -1, 0, 0.3f, false));
			bossButtons.inputOK = true;
			bossButtons.ReInitializeAll();
			yield return StartCoroutine(Wait.WaitForSecRealtime(0.5f));
			difficultyFoldout.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Mirror of ShowBossTrials with the two foldouts swapped.
	/// </summary>
	public virtual IEnumerator ShowDifficulty()
	{
		MenuController.AC.PlaySound(0);
		if (!difficultyFoldout.active)
		{
			if (bossFoldout.active)
			{
				MenuController.MoM.StartCoroutine_Auto(MenuController.MoM.Move(bossFoldout.transform, 0, -1, 0.3f, false));
				bossButtons.inputOK = false;
			}
			if (!difficultyFoldout.active)
			{
				difficultyFoldout.SetActiveRecursively(true);
			}
			MenuController.MoM.StartCoroutine_Auto(MenuController.MoM.Move(difficultyFoldout.transform, -1, 0, 0.3f, false));
			difficultyButtons.inputOK = true;
			difficultyButtons.ReInitializeAll();
			yield return StartCoroutine(Wait.WaitForSecRealtime(0.5f));
			bossFoldout.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Clears unlock keys for weapons 1 to 9, then stage, wave, kill count, wave times, ammo,
	/// weapon choice, health and the SaveGameExists flag.
	/// </summary>
	public virtual void DeleteSavegame()
	{
		if (PlayerPrefs.HasKey("Weapon1Unlocked"))
		{
			PlayerPrefs.DeleteKey("Weapon1Unlocked");
		}
		if (PlayerPrefs.HasKey("Weapon2Unlocked"))
		{
			PlayerPrefs.DeleteKey("Weapon2Unlocked");
		}
		if (PlayerPrefs.HasKey("Weapon3Unlocked"))
		{
			PlayerPrefs.DeleteKey("Weapon3Unlocked");
		}
		if (PlayerPrefs.HasKey("Weapon4Unlocked"))
		{
			PlayerPrefs.DeleteKey("Weapon4Unlocked");
		}
		if (PlayerPrefs.HasKey("Weapon5Unlocked"))
		{
			PlayerPrefs.DeleteKey("Weapon5Unlocked");
		}
		if (PlayerPrefs.HasKey("Weapon6Unlocked"))
		{
			PlayerPrefs.DeleteKey("Weapon6Unlocked");
		}
		if (PlayerPrefs.HasKey("Weapon7Unlocked"))
		{
			PlayerPrefs.DeleteKey("Weapon7Unlocked");
		}
		if (PlayerPrefs.HasKey("Weapon8Unlocked"))
		{
			PlayerPrefs.DeleteKey("Weapon8Unlocked");
		}
		if (PlayerPrefs.HasKey("Weapon9Unlocked"))
		{
			PlayerPrefs.DeleteKey("Weapon9Unlocked");
		}
		print("Deleting Savegame...");
		PlayerPrefs.DeleteKey("SaveStage");
		PlayerPrefs.DeleteKey("SaveWave");
		PlayerPrefs.DeleteKey("SaveTotalNumKilled");
		for (int i = 0; i < 20; i++)
		{
			// op_Addition joins text and number, so i = 3 checks the key "SaveWaveTime3"; slots 0
			// to 19 are cleared.
			if (PlayerPrefs.HasKey(RuntimeServices.op_Addition("SaveWaveTime", i)))
			{
				PlayerPrefs.DeleteKey(RuntimeServices.op_Addition("SaveWaveTime", i));
			}
		}
		// Ammo amount and clip keys are cleared for slots 0 to 4.
		for (int i = 0; i < 5; i++)
		{
			PlayerPrefs.DeleteKey(RuntimeServices.op_Addition("SaveAmmoAmount", i));
			PlayerPrefs.DeleteKey(RuntimeServices.op_Addition("SaveAmmoClip", i));
		}
		PlayerPrefs.DeleteKey("SaveActiveWeapon");
		PlayerPrefs.DeleteKey("SaveSecondaryWeapon");
		PlayerPrefs.DeleteKey("SaveHealth");
		PlayerPrefs.DeleteKey("SaveGameExists");
		print("...Deleting Savegame Complete!");
	}

	/// <summary>
	/// Spawns the FadeOut prefab from Resources and sets lengthWait to 5.1 on its fade component;
	/// the survival coroutines load the scene 2 s after calling this.
	/// </summary>
	public virtual void FadeOut()
	{
		GameObject gameObject = (GameObject)Instantiate(Resources.Load("ALL/GUI/FadeOut"));
		FadeFromBlackGUITextureAndDestroyGameObject fadeFromBlackGUITextureAndDestroyGameObject = (FadeFromBlackGUITextureAndDestroyGameObject)gameObject.GetComponent("FadeFromBlackGUITextureAndDestroyGameObject");
		fadeFromBlackGUITextureAndDestroyGameObject.lengthWait = 5.1f;
	}

	public virtual void Main()
	{
	}
}
