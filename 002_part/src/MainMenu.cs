/*
 * Runs the start menu and the in-game pause menu. Start calls Initialize, which sets up the
 * buttons from PlayerPrefs flags ("Full Version", "SaveGameExists") and from
 * MenuController.startMenu. Each coroutine below handles one button: it plays a click sound, often
 * blocks input with Deactivate, fades the music and screen, then loads a scene or has
 * MenuController switch screens. PlayerPrefs is the shared state. Handlers write "Shop",
 * "Survival", "Difficulty" and "Zombie" before loading a scene, and DeleteSavegame removes the
 * saved-game keys.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MainMenu : MonoBehaviour
{
	public bool fullVersion;
	public int screenID;

	public MenuController MenuController;
	public NewGameMenu NewGameMenu;
	public ButtonProcessor buttons;
	public MouseControl mouse;
	public GUIText stageText;
	public GameObject allMovies;
	public GameObject OpenFeintStuff;
	public GameObject MainMenuGO;
	public Button zombieSurvivalButton;
	public Button playMovieButton;
	
	public Button shop;
	public GUITexture[] shopText = new GUITexture[2];
	
	public GUITexture[] OFTexture = new GUITexture[2];
	public Button OpenFeintButton;
	
	private Rect tutorialRect = new Rect(0,100,70,30);
	public Font tutorialFont;
	public Material tutorialMat;
	
	public virtual void  Awake (){
		GUIText textClone = (GUIText)allMovies.AddComponent(typeof(GUIText));
	}
	
	public virtual void  Start (){
		Initialize();	
	}
	
	public virtual void  Initialize (){
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a device that has never stored "Full
		// Version" is treated as the free edition and gets "Survival" set to 1.
		if (PlayerPrefs.GetInt("Full Version") == 0)
			PlayerPrefs.SetInt("Survival", 1);
		
		// On the start menu with no saved game, button index 1 is greyed. isGrey is changed before
		// Initialize, which is the order used for every button in this method.
		if (MenuController.startMenu && PlayerPrefs.HasKey("SaveGameExists") == false)
		{
			buttons.buttonArray[1].isGrey = true;
			buttons.buttonArray[1].Initialize();
		}
		
		
		
		// In the free edition this button slot becomes the shop button. Its current up-texture is
		// disabled before imgUp is reassigned, so that texture does not stay visible next to the
		// shop texture.
		if (PlayerPrefs.GetInt("Full Version") == 0)
		{
			OpenFeintButton.imgUp.enabled = false;
			OpenFeintButton.imgUp = shopText[0];
			OpenFeintButton.imgDown = shopText[1];
			OpenFeintButton.message = "Shop";
			OpenFeintButton.messageTarget = MainMenuGO;
		}
		else
		{
			OpenFeintButton.imgUp = OFTexture[0];
			OpenFeintButton.imgDown = OFTexture[1];
			OpenFeintButton.message = "LaunchOpenFeint";
			OpenFeintButton.messageTarget = OpenFeintStuff;
		}
		
		// Initialize is called once, after either branch has set the images, message and message
		// target.
		OpenFeintButton.Initialize();
		
		// Survival and movie buttons are always enabled and "Zombie"/"Shop" reset to 0 on every
		// menu entry, so flags left by a previous run do not carry over; the pause menu keeps the
		// running game's Zombie flag.
		PlayerPrefs.SetInt("UnlockSurvivalMode", 1);
		
		zombieSurvivalButton.isGrey = false;
		zombieSurvivalButton.Initialize();
		
		playMovieButton.isGrey = false;
		playMovieButton.Initialize();

		if (MenuController.startMenu)
			PlayerPrefs.SetInt("Zombie", 0);
		
		PlayerPrefs.SetInt("Shop", 0);
	}
	
	/// <summary>
	/// Activate and Deactivate always switch the button processor and the mouse together. Handlers
	/// call Deactivate before a transition, and nothing in this class calls Activate, so input is
	/// re-enabled from outside.
	/// </summary>
	public virtual void  Activate (){
		buttons.inputOK = true;
		mouse.inputOK = true;
	}
	
	public virtual void  Deactivate (){
		buttons.inputOK = false;
		mouse.inputOK = false;
	}
	
	/// <summary>
	/// Yielding the Coroutine returned by StartCoroutine makes the quit wait until the fader's
	/// FadeOut has finished.
	/// </summary>
	public virtual IEnumerator QuitGame (){
		
		yield return MenuController.fader.StartCoroutine(MenuController.fader.FadeOut());
		Application.Quit();
	}
	
	/// <summary>
	/// The music fade is started but not awaited. Only the screen fade is waited on before
	/// "PlayAllMovies" loads.
	/// </summary>
	public virtual IEnumerator PlayAllMovies (){
		
		Debug.Log ("Dont Play All Movies");
		
		MenuController.AC.PlaySound(0);
		
		GameObject MCGO = GameObject.FindWithTag("MusicController");
		MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
		MC.StartCoroutine(MC.FadeOutMusic(1));
		
		yield return MenuController.fader.StartCoroutine(MenuController.fader.FadeOut()); // fade to black	
		
		Application.LoadLevel("PlayAllMovies");
	}
	
	public virtual IEnumerator Resume (){
		
		// On the start menu Resume does nothing in the free edition (no saves), not even the click
		// sound; the pause menu's Resume always closes the menu.
		if (PlayerPrefs.GetInt("Full Version") != 0 || !MenuController.startMenu)
		{
			MenuController.AC.PlaySound(0);
			
			Deactivate();
			
			// From the start menu, resuming loads the "Game" scene after the fades. From the pause
			// menu it sends "Deactivate" to the MenuController's parent object instead, with no
			// fade.
			if (MenuController.startMenu)
			{
				GameObject MCGO = GameObject.FindWithTag("MusicController");
				MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
				MC.StartCoroutine(MC.FadeOutMusic(1));
				
				yield return MenuController.fader.StartCoroutine(MenuController.fader.FadeOut()); // fade to black	
				Application.LoadLevel("Game");
			}
			else
				MenuController.transform.parent.gameObject.SendMessage("Deactivate");
		}
	}
	
	public virtual IEnumerator NewGame (){
		
		
		MenuController.AC.PlaySound(0);
		
		Deactivate();
		
		// Full version: with a saved game, or from the pause menu, it waits 0.5 s and shows screen
		// 3. With no save on the start menu it slides right, waits 1 s and shows screen 1. The
		// free edition skips the screens and loads "Game".
		if (PlayerPrefs.GetInt("Full Version") != 0)
		{
			Debug.Log ("you paid for it");
			
			if (PlayerPrefs.HasKey("SaveGameExists") || !MenuController.startMenu) // case user has savegame data
			{
				// The delays use Wait.WaitForSecRealtime rather than scaled game time.
				yield return StartCoroutine(Wait.WaitForSecRealtime(0.5f));
				MenuController.ActivateScreen(3);
			}
			else // case user has no savegame data
			{
				MenuController.MoveRight();
				yield return StartCoroutine(Wait.WaitForSecRealtime(1));
				
				MenuController.ActivateScreen(1);
			}
		}
		else
		{
			GameObject MCGO = GameObject.FindWithTag("MusicController");
			MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
			MC.StartCoroutine(MC.FadeOutMusic(1));
			
			yield return MenuController.fader.StartCoroutine(MenuController.fader.FadeOut()); // fade to black	
			Application.LoadLevel("Game");
		}
		
	}
	
	public virtual IEnumerator SpawnOptionsMenu (){
		MenuController.AC.PlaySound(0);
		Deactivate();
		
		// It slides down and waits 1 s, the same delay NewGame uses after MoveRight, before
		// activating screen 2.
		MenuController.MoveDown();
		
		yield return StartCoroutine(Wait.WaitForSecRealtime(1));
		MenuController.ActivateScreen(2);
		
	}
	
	public virtual void  OpenFeint() {
		print("MISSING: Launch Openfeint!");
	}
	
	public virtual IEnumerator  Credits (){
		
		MenuController.AC.PlaySound(0);
		
		GameObject MCGO = GameObject.FindWithTag("MusicController");
		MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
		MC.StartCoroutine(MC.FadeOutMusic(1));
		
		yield return MenuController.fader.StartCoroutine(MenuController.fader.FadeOut()); // fade to black	
		
		Application.LoadLevel("Credits");
	}
	
	/// <summary>
	/// This follows the same path as Credits and loads the same "Credits" scene. Only the "Shop"
	/// flag differs, and Initialize resets it to 0 on the next menu entry.
	/// </summary>
	public virtual IEnumerator  Shop (){
		
		PlayerPrefs.SetInt("Shop", 1);
		
		MenuController.AC.PlaySound(0);
		
		GameObject MCGO = GameObject.FindWithTag("MusicController");
		MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
		MC.StartCoroutine(MC.FadeOutMusic(1));
		
		yield return MenuController.fader.StartCoroutine(MenuController.fader.FadeOut()); // fade to black	
		
		Application.LoadLevel("Credits");
	}
	
	/// <summary>
	/// The saved game is wiped first, so a survival run never starts with leftover weapons, ammo or
	/// wave data. The screen fade here is a spawned prefab rather than MenuController.fader, so the
	/// method waits a fixed 2 s instead of yielding on a fade.
	/// </summary>
	public virtual IEnumerator  PlayZombieSurvival (){
		
		Deactivate();
		
		MenuController.AC.PlaySound(0);
		
		DeleteSavegame();
		
		GameObject MCGO = GameObject.FindWithTag("MusicController");
		MusicController MC = MCGO.GetComponent("MusicController") as MusicController;
		MC.StartCoroutine(MC.FadeOutMusic(1));
		
		FadeOut();
		
		PlayerPrefs.SetInt("Survival", 1);
		
		PlayerPrefs.SetInt("Difficulty", 1);
		
		PlayerPrefs.SetInt("Zombie", 1);
		
		yield return StartCoroutine(Wait.WaitForSecRealtime(2));
		
		Application.LoadLevel("Game");
		
	}
	
	/// <summary>
	/// It instantiates the "ALL/GUI/FadeOut" prefab from Resources and sets lengthWait on its fade
	/// script. Nothing waits on it, so the caller supplies its own delay.
	/// </summary>
	public virtual void  FadeOut (){
		GameObject fadeOut = (GameObject)Instantiate(Resources.Load("ALL/GUI/FadeOut"));
		
		FadeFromBlackGUITextureAndDestroyGameObject FFBGUITADGBScript = fadeOut.GetComponent("FadeFromBlackGUITextureAndDestroyGameObject") as FadeFromBlackGUITextureAndDestroyGameObject;
		
		FFBGUITADGBScript.lengthWait = 5.1f;
	}
	
	/// <summary>
	/// Weapon keys 1 to 9 are deleted only if present, then the stage, wave and kill count, the
	/// per-wave and per-slot keys, the weapons and health.
	/// </summary>
	public virtual void  DeleteSavegame (){
		if (PlayerPrefs.HasKey("Weapon1Unlocked"))
			PlayerPrefs.DeleteKey("Weapon1Unlocked");
		
		if (PlayerPrefs.HasKey("Weapon2Unlocked"))
			PlayerPrefs.DeleteKey("Weapon2Unlocked");
		
		if (PlayerPrefs.HasKey("Weapon3Unlocked"))
			PlayerPrefs.DeleteKey("Weapon3Unlocked");
			
		if (PlayerPrefs.HasKey("Weapon4Unlocked"))
			PlayerPrefs.DeleteKey("Weapon4Unlocked");
			
		if (PlayerPrefs.HasKey("Weapon5Unlocked"))
			PlayerPrefs.DeleteKey("Weapon5Unlocked");
			
		if (PlayerPrefs.HasKey("Weapon6Unlocked"))
			PlayerPrefs.DeleteKey("Weapon6Unlocked");
			
		if (PlayerPrefs.HasKey("Weapon7Unlocked"))
			PlayerPrefs.DeleteKey("Weapon7Unlocked");
			
		if (PlayerPrefs.HasKey("Weapon8Unlocked"))
			PlayerPrefs.DeleteKey("Weapon8Unlocked");
			
		if (PlayerPrefs.HasKey("Weapon9Unlocked"))
			PlayerPrefs.DeleteKey("Weapon9Unlocked");
			
		print ("Deleting Savegame...");
		
		PlayerPrefs.DeleteKey("SaveStage");
		
		PlayerPrefs.DeleteKey("SaveWave");
		
		PlayerPrefs.DeleteKey("SaveTotalNumKilled");
		
		// This covers "SaveWaveTime0" through "SaveWaveTime19". A key with index 20 or higher
		// would survive.
		for (var i = 0; i < 20; i++) if (PlayerPrefs.HasKey("SaveWaveTime" + i)) PlayerPrefs.DeleteKey("SaveWaveTime" + i);
		
		// Ammo keys for slots 0 to 4, for example "SaveAmmoAmount4" and "SaveAmmoClip4", are
		// deleted without a HasKey check.
		for (var i = 0; i < 5; i++)
		{
			PlayerPrefs.DeleteKey("SaveAmmoAmount" + i);
			PlayerPrefs.DeleteKey("SaveAmmoClip" + i);
		}
		
		PlayerPrefs.DeleteKey("SaveActiveWeapon");
		
		PlayerPrefs.DeleteKey("SaveSecondaryWeapon");
		
		PlayerPrefs.DeleteKey("SaveHealth");
		
		// Once this key is gone, Initialize greys button 1 on the start menu and NewGame takes its
		// no-save path.
		PlayerPrefs.DeleteKey("SaveGameExists");
		
		print ("...Deleting Savegame Complete!");
	}
	
	public virtual void  Main (){
	}
}
