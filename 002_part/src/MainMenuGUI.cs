/*
 * Drives the main menu of a Unity scene through a fixed array of screen objects, most of them
 * stored and loaded through PlayerPrefs. GUI buttons report their names to OnGUIButtonClicked,
 * which plays a click sound and dispatches to one handler per name. Handlers show and hide screens
 * by broadcasting "activate" or "deactivate" and slide them with MoveOMaticGUIMenu. Handlers that
 * leave the menu write PlayerPrefs keys for the next scene, fade the music and the screen, then
 * load a level. Awake fills in default settings and calls Initialize, which resets the menu and
 * clears keys left over from earlier runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MainMenuGUI : MonoBehaviour
{
  /// <summary>
  /// Initialize loops over indices 0 to 6 and handlers use screens[6], so all seven entries must be
  /// assigned.
  /// </summary>
  public GameObject[] screens = new GameObject[7];
  //Array with references to all of the screens inside the Menu
  //0 = Menu
  //1 = Select Mode
  //2 = Options
  //3 = SaveGame prompt
  //4 = Story Campaign Highlights
  //5 = Boss Battle Mode
	
  public Camera cam ; //Ref to cam
  public GameObject freeVersion;
  private bool busy = false ; //Am I currently moving screens?
  /// <summary>
  /// move starts its coroutines on this object, so the slides run on it rather than on the menu.
  /// </summary>
  public MoveOMaticGUIMenu MoM; //Ref to Move-O-Matic
	
	public GameObject resume;
	
	public AudioController AC;

  /// <summary>
  /// Every handler that loads another level or quits runs fader.FadeOut first.
  /// </summary>
  public Fader fader;

  private bool click = false;

  public void Update()
  {
  }

  public void Initialize()
  {
    // Every screen is sent "deactivate" first, so only screens[0] and screens[6] are left active
    // after this.
    for(int i = 0; i < 7; i++) //Put all the screens to sleep
    {
      Disable(screens[i]);
    }
    Enable(screens[0]);
    Enable(screens[6]);

		// Clearing these keys means a boss fight started earlier does not carry over once the menu
		// is opened again.
		PlayerPrefs.DeleteKey("BossBattle");
		PlayerPrefs.DeleteKey("StartAtStage");
		
	  // A missing "Full Version" key reads as 0, so a fresh install counts as the free version:
	  // Survival is set, screens[6] is turned off and the freeVersion object is turned on.
	  if(PlayerPrefs.GetInt("Full Version") == 0) 
	  {
	  	print("not full version");
	  	PlayerPrefs.SetInt("Survival", 1);
      screens[6].SetActiveRecursively(false);
	  	freeVersion.SetActiveRecursively(true);
	  }
	  
	  // Without a save, the resume button is sent "disable".
	  if(!PlayerPrefs.HasKey("SaveGameExists"))
	  	resume.SendMessage("disable");
	 
	 	if(!PlayerPrefs.HasKey("SetupDone"))
	  {
	  	PlayerPrefs.SetInt("PrefsSound", 50); //Create a 50% volume default for sound
      PlayerPrefs.SetInt("PrefsMusic", 50); //Create a 50% volume default for music
      PlayerPrefs.SetInt("PrefsParticles", 100); //Create a 100% amount of particles
      PlayerPrefs.SetInt("PrefsAimAbsolute", 1);
	 		
	 		PlayerPrefs.SetInt("SetupDone", 1);
	  }
    // Shop and Zombie are reset to 0 so that only Shop() and Zombies() set them, just before their
    // levels load.
    PlayerPrefs.SetInt("Shop", 0);		 
    PlayerPrefs.SetInt("Zombie", 0);
  }

  public void Awake() //Called when prefab is created
  {
    if (PlayerPrefs.GetInt("Full Version") == 0)
      freeVersion.active = true;

    // Sound and music get a default of 90 only if the key is missing, so values saved earlier are
    // kept.
    if (!PlayerPrefs.HasKey("PrefsSound")) //if this game has never been played by anyone
      PlayerPrefs.SetInt("PrefsSound", 90); //Create a 90% volume default for sound

    if (!PlayerPrefs.HasKey("PrefsMusic")) //if this game has never been played by anyone
      PlayerPrefs.SetInt("PrefsMusic", 90); //Create a 90% volume default for Music

    Debug.Log("Prefs Sound " + PlayerPrefs.GetInt("PrefsSound"));

    // Awake writes SetupDone itself before calling Initialize.
    if (!PlayerPrefs.HasKey("SetupDone")) //if this game has never been played by anyone
    {
      PlayerPrefs.SetInt("PrefsParticles", 100); //Create a 100% amount of particles
      PlayerPrefs.SetInt("SetupDone", 1); // don't run setup again
    }

    Initialize();
  }

  /// <summary>
  /// Each button name runs exactly one handler. Handlers that return IEnumerator must go through
  /// StartCoroutine, or their bodies never run. Any unmatched name falls through to Quit.
  /// </summary>
  public void OnGUIButtonClicked(String ButtonPressed)
  {
    Debug.LogWarning(ButtonPressed);

    // The click sound plays for every button, even one that then quits.
    AC.PlaySound(0);

    switch (ButtonPressed)
    {
      case "Play":
        StartCoroutine(Play());
        break;
      case "Resume":
        StartCoroutine(Resume());
        break;
      case "Options":
        Options();
        break;
      case "OpenFeint":
        StartCoroutine(Shop());
        break;
      case "Shop":
        StartCoroutine(Shop());
        break;
      case "Quit":
        StartCoroutine(Quit());
        break;
      case "Movies":
        StartCoroutine(Movies());
        break;
      case "Zombies":
        StartCoroutine(Zombies());
        break;
      case "Return":
        Return();
        break;
      case "Credits":
        StartCoroutine(Credits());
        break;
      case "Yes":
        Yes();
        break;
      case "No":
        No();
        break;
      case "Story":
        Story();
        break;
      case "Survival":
        StartCoroutine(Survival());
        break;
      case "Boss":
        Boss();
        break;
      case "Back":
        Back();
        break;
      case "Easy":
        Easy();
        break;
      case "Meduim":
        Meduim();
        break;
      case "Hard":
        Hard();
        break;
      case "Boss1":
        Boss1();
        break;
      case "Boss2":
        Boss2();
        break;
      case "Boss3":
        Boss3();
        break;
      case "Boss4":
        Boss4();
        break;
      case "Boss5":
        Boss5();
        break;
      default:
        StartCoroutine(Quit());
        break;
    }
  }

  /// <summary>
  /// Boss1 to Boss5 pass 0 to 4 as bossID. For example, Boss3 hides the mode and boss screens and
  /// then starts stage 2.
  /// </summary>
  public void Boss1()
  {
    Disable(screens[1]);
    Disable(screens[5]);
    PlayBossBattle(0);
  }
  public void Boss2()
  {
    Disable(screens[1]);
    Disable(screens[5]);
    PlayBossBattle(1);
  }
  public void Boss3()
  {
    Disable(screens[1]);
    Disable(screens[5]);
    PlayBossBattle(2);
  }
  public void Boss4()
  {
    Disable(screens[1]);
    Disable(screens[5]);
    PlayBossBattle(3);
  }
  public void Boss5()
  {
    Disable(screens[1]);
    Disable(screens[5]);
    PlayBossBattle(4);
  }

  /// <summary>
  /// Sets the boss flag and Difficulty 2, then runs the normal story start. Initialize deletes
  /// StartAtStage and BossBattle again when the menu comes back.
  /// </summary>
  public void PlayBossBattle(int bossID)
  {
    PlayerPrefs.SetInt("StartAtStage", bossID);
    Debug.Log("is this working....." + "Fighting Boss -->" + bossID);
    PlayerPrefs.SetInt("BossBattle", 1);
    PlayerPrefs.SetInt("Difficulty", 2);
    StartCoroutine(PlayStory());
  }

  /// <summary>
  /// Horizontal moves compare and slide along x, vertical ones along z. If obj is already at pos,
  /// no coroutine is started.
  /// </summary>
  public void move(Transform obj, float pos, float timeF, bool vert)
  {
    if (!vert)
    {
      if (obj.position.x != pos)
        MoM.StartCoroutine(MoM.Move(obj, obj.position.x, pos, timeF, vert));
    }
    else
    {
      if (obj.position.z != pos)
       MoM.StartCoroutine(MoM.Move(obj, obj.position.z, pos, timeF, vert));
    }

  }

  /// <summary>
  /// Starts a fresh survival game with the Zombie flag set. Both the fade and a further 2 seconds
  /// of real time are waited out before "Game" loads.
  /// </summary>
  public IEnumerator Zombies()
  {
    Disable(screens[0]);
    Disable(screens[6]);
    DeleteSavegame();

    GameObject MCGO = GameObject.FindWithTag("MusicController");
    MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
    MC.StartCoroutine(MC.FadeOutMusic(1.0F));

    yield return fader.StartCoroutine(fader.FadeOut());

    PlayerPrefs.SetInt("Survival", 1);
    PlayerPrefs.SetInt("Difficulty", 1);
		PlayerPrefs.SetInt("Zombie", 1);
    yield return StartCoroutine(Wait.WaitForSecRealtime(2.0F));
    Application.LoadLevel("Game");
  }
  
  
   /// <summary>
   /// Changes no prefs. It only fades and loads the "PlayAllMovies" level.
   /// </summary>
   public IEnumerator Movies()
  {
    Disable(screens[0]);
    Disable(screens[6]);
    
    Debug.Log("Dont Play All Movies");

    GameObject MCGO = GameObject.FindWithTag("MusicController");
    MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
    MC.StartCoroutine(MC.FadeOutMusic(1.0F));

    yield return fader.StartCoroutine(fader.FadeOut());

    Application.LoadLevel("PlayAllMovies");
  }

  /// <summary>
  /// Slides screens[5] in to x 455 and pushes screens[4] out to x 1200, the mirror of Story.
  /// </summary>
  public void Boss()
  {
    if (!busy)
    {
      busy = true;
      move(screens[5].transform, 455, .25f, false);
      move(screens[4].transform, 1200, .25f, false);
      Enable(screens[5]);
      Disable(screens[4]);
      busy = false;
    }
  }

  /// <summary>
  /// The screen fade is started without being waited on, so the 2-second realtime wait is the only
  /// delay before "Game" loads.
  /// </summary>
  public IEnumerator Survival()
  {
    Disable(screens[1]);
    DeleteSavegame();

    GameObject MCGO = GameObject.FindWithTag("MusicController");
    MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
    MC.StartCoroutine(MC.FadeOutMusic(1.0F));

    fader.StartCoroutine(fader.FadeOut());

    PlayerPrefs.SetInt("Survival", 1);
    PlayerPrefs.SetInt("Difficulty", 1);
    yield return StartCoroutine(Wait.WaitForSecRealtime(2.0F));
    Application.LoadLevel("Game");
  }

  /// <summary>
  /// Easy, Meduim and Hard differ only in the Difficulty they store, 0, 1 or 2, before starting the
  /// story.
  /// </summary>
  public void Easy()
  {
    Disable(screens[1]);
    Disable(screens[4]);
    PlayerPrefs.SetInt("Difficulty", 0);
    StartCoroutine(PlayStory());
  }

  public void Meduim()
  {
    Disable(screens[1]);
    Disable(screens[4]);
    PlayerPrefs.SetInt("Difficulty", 1);
    StartCoroutine(PlayStory());
  }

  public void Hard()
  {
    Disable(screens[1]);
    Disable(screens[4]);
    PlayerPrefs.SetInt("Difficulty", 2);
    StartCoroutine(PlayStory());
  }

  /// <summary>
  /// The save is deleted before IntroMovie is set, so a new story always starts from a clean state.
  /// </summary>
  public IEnumerator PlayStory()
  {
    DeleteSavegame();

    PlayerPrefs.SetInt("IntroMovie", 1);

    GameObject MCGO = GameObject.FindWithTag("MusicController");
    MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
    MC.StartCoroutine(MC.FadeOutMusic(1.0F));

    yield return fader.StartCoroutine(fader.FadeOut());
    print("starting up...");
    Application.LoadLevel("Game");
  }

  /// <summary>
  /// Removes weapon unlock keys 1 to 9, wave times 0 to 19 and ammo slots 0 to 4. Removing
  /// SaveGameExists makes Play skip the save prompt and Initialize disable the resume button.
  /// </summary>
  public void DeleteSavegame()
  {
  		if(PlayerPrefs.HasKey("Weapon1Unlocked"))
		PlayerPrefs.DeleteKey("Weapon1Unlocked");
  		if(PlayerPrefs.HasKey("Weapon2Unlocked"))
		PlayerPrefs.DeleteKey("Weapon2Unlocked");
  		if(PlayerPrefs.HasKey("Weapon3Unlocked"))
		PlayerPrefs.DeleteKey("Weapon3Unlocked");
  		if(PlayerPrefs.HasKey("Weapon4Unlocked"))
		PlayerPrefs.DeleteKey("Weapon4Unlocked");
  		if(PlayerPrefs.HasKey("Weapon5Unlocked"))
		PlayerPrefs.DeleteKey("Weapon5Unlocked");
  		if(PlayerPrefs.HasKey("Weapon6Unlocked"))
		PlayerPrefs.DeleteKey("Weapon6Unlocked");
  		if(PlayerPrefs.HasKey("Weapon7Unlocked"))
		PlayerPrefs.DeleteKey("Weapon7Unlocked");
  		if(PlayerPrefs.HasKey("Weapon8Unlocked"))
		PlayerPrefs.DeleteKey("Weapon8Unlocked");
  		if(PlayerPrefs.HasKey("Weapon9Unlocked"))
		PlayerPrefs.DeleteKey("Weapon9Unlocked");
  		
		
    print("Deleting Savegame...");
    //Player
    PlayerPrefs.DeleteKey("SaveStage");
    PlayerPrefs.DeleteKey("SaveWave");
    PlayerPrefs.DeleteKey("SaveTotalNumKilled");
    for (int i = 0; i < 20; i++)
      if (PlayerPrefs.HasKey("SaveWaveTime" + i))
        PlayerPrefs.DeleteKey("SaveWaveTime" + i);
		
    for (int i = 0; i < 5; i++)
    {
      PlayerPrefs.DeleteKey("SaveAmmoAmount" + i);
      PlayerPrefs.DeleteKey("SaveAmmoClip" + i);
    }
    PlayerPrefs.DeleteKey("SaveActiveWeapon");
    PlayerPrefs.DeleteKey("SaveSecondaryWeapon");
    PlayerPrefs.DeleteKey("SaveHealth");

    //Other
    PlayerPrefs.DeleteKey("SaveGameExists");

    print("...Deleting Savegame Complete!");
  }

  /// <summary>
  /// Shop and Credits load the same "Credits" level and differ only in the Shop pref, 1 here and 0
  /// there.
  /// </summary>
  public IEnumerator Shop()
  {
    Disable(screens[0]);
    Disable(screens[6]);
    PlayerPrefs.SetInt("Shop", 1);

    GameObject MCGO = GameObject.FindWithTag("MusicController");
    MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
    MC.StartCoroutine(MC.FadeOutMusic(1.0F));

    yield return fader.StartCoroutine(fader.FadeOut());

    Application.LoadLevel("Credits");
  }

  /// <summary>
  /// Unlike the other game starts, this keeps the save keys, so "Game" loads with the saved state.
  /// </summary>
  public IEnumerator Resume()
  {
    Disable(screens[0]);
    Disable(screens[6]);

    GameObject MCGO = GameObject.FindWithTag("MusicController");
    MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
    MC.StartCoroutine(MC.FadeOutMusic(1.0F));

    yield return fader.StartCoroutine(fader.FadeOut());

    Application.LoadLevel("Game");
  }

  /// <summary>
  /// In the full version, a save opens the prompt on screens[3], and otherwise the mode screen
  /// slides in. The demo version fades out and goes straight to the story.
  /// </summary>
  public IEnumerator Play()
  {
    Disable(screens[0]);
    Disable(screens[6]);
    if (PlayerPrefs.GetInt("Full Version") != 0) // full version
    {
      if (PlayerPrefs.GetInt("SaveGameExists") != 0) //savegame
      {
        // The prompt is turned on recursively before the broadcast, because broadcast messages
        // only reach active objects.
        screens[3].SetActiveRecursively(true);
        Enable(screens[3]);
      }
      else
      {
        Enable(screens[1]);

        if (!busy)
        {
          busy = true;
          move(screens[0].transform, 1252, .25f, false);
          move(screens[6].transform, 1252, .25f, false);
          move(screens[1].transform, 400, .25f, false);
          busy = false;
        }
      }
    }
    else // demo version
    {
      GameObject MCGO = GameObject.FindWithTag("MusicController");
      MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
      MC.StartCoroutine(MC.FadeOutMusic(1.0F));

      yield return fader.StartCoroutine(fader.FadeOut());


      StartCoroutine(PlayStory());
    }
  }

  /// <summary>
  /// Accepting the prompt hides it and runs the same slide to the mode screen as Play does when
  /// there is no save.
  /// </summary>
  public void Yes()
  {
    Disable(screens[3]);
    if (!busy)
    {
      busy = true;
      move(screens[0].transform, 1252, .25f, false);
      move(screens[6].transform, 1252, .25f, false);
      move(screens[1].transform, 400, .25f, false);
      Enable(screens[1]);
      busy = false;
    }

    screens[3].SetActiveRecursively(false);
  }

  public void No()
  {
    // As in Yes, the prompt is deactivated after Disable so its children still receive
    // "deactivate".
    Disable(screens[3]);
    screens[3].SetActiveRecursively(false);
    Enable(screens[0]);
    Enable(screens[6]);
  }

  /// <summary>
  /// Moves everything back to the start layout: the menu at x 400, the mode screen at -440, and the
  /// two sub-screens at 1200.
  /// </summary>
  public void Back()
  {
    Enable(screens[0]);
    Enable(screens[6]);
    Disable(screens[1]);
    Disable(screens[4]);
    Disable(screens[5]);
    if (!busy)
    {
      busy = true;
      move(screens[0].transform, 400, .25f, false);
      move(screens[6].transform, 400, .25f, false);
      move(screens[1].transform, -440, .25f, false);
      move(screens[5].transform, 1200, .25f, false);
      move(screens[4].transform, 1200, .25f, false);
      busy = false;
    }

  }

  public IEnumerator Credits()
  {
    Disable(screens[1]);
    PlayerPrefs.SetInt("Shop", 0);

    GameObject MCGO = GameObject.FindWithTag("MusicController");
    MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
    MC.StartCoroutine(MC.FadeOutMusic(1.0F));

    yield return fader.StartCoroutine(fader.FadeOut());

    Application.LoadLevel("Credits");
  }

  /// <summary>
  /// Reverses Options along z. The menu goes to -117, screens[6] to 0 and options to 480.
  /// </summary>
  public void Return()
  {
    Enable(screens[0]);
    Enable(screens[6]);
    Disable(screens[2]);
    if (!busy)
    {
      busy = true;
      move(screens[0].transform, -117, .25f, true);
      move(screens[6].transform, 0, .25f, true);
      move(screens[2].transform, 480, .25f, true);
      busy = false;
    }

  }

  /// <summary>
  /// Shows the story sub-screen at x 455 and pushes the boss screen to 1200.
  /// </summary>
  public void Story()
  {
    Enable(screens[4]);
    Disable(screens[5]);
    if (!busy)
    {
      busy = true;
      move(screens[4].transform, 455, .25f, false);
      move(screens[5].transform, 1200, .25f, false);
      busy = false;
    }
  }

  /// <summary>
  /// Slides the menu and screens[6] to z -600 and options to z 0. Return reverses this.
  /// </summary>
  public void Options()
  {
    Disable(screens[0]);
    Disable(screens[6]);
    Enable(screens[2]);
    if (!busy)
    {
      busy = true;
      move(screens[0].transform, -600, .25f, true);
      move(screens[6].transform, -600, .25f, true);
      move(screens[2].transform, 0, .25f, true);
      busy = false;
    }
  }

  /// <summary>
  /// The fade is waited on before the application quits.
  /// </summary>
  public IEnumerator Quit()
  {
    yield return fader.StartCoroutine(fader.FadeOut());
    Application.Quit();
  }

  /// <summary>
  /// BroadcastMessage reaches the screen and its active children. Its default options require a
  /// receiver, so each screen needs a component that handles "deactivate" or "activate".
  /// </summary>
  public void Disable(GameObject screen)
  {
    screen.BroadcastMessage("deactivate");
  }

  public void Enable(GameObject screen)
  {
    screen.BroadcastMessage("activate");
  }

  public void Main()
  {
  }
}
