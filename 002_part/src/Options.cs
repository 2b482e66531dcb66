/*
 * Drives an options screen. It flips the aim style stored in PlayerPrefs under PrefsAimAbsolute
 * and plays sound 0 through the MenuController's AC on each choice. It also switches input on or
 * off for the button, slider and mouse processors together. MenuController.startMenu picks the way
 * out: on the start menu the screen slides away and screen 0 is opened. A copy opened in game
 * either messages its parent to close or fades out through the GameController and loads MainMenu.
 */
using System;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class Options : MonoBehaviour
{
	public int screenID;
	public MenuController MenuController;
	public ButtonProcessor buttons;
	public MouseControl mouse;
	public SliderProcessor sliders;
	public GameObject hider;
	public Options() {
		screenID = 2;
	}

	public virtual void Style1() {
		PlayerPrefs.SetInt("PrefsAimAbsolute", 1);
		MenuController.AC.PlaySound((int) 0);
		// The Weapon object is messaged only after the PlayerPrefs write, so anything its
		// Initialize reads already sees the new value.
		ReInitializeWeaponController();
	}

	public virtual void Style2() {
		PlayerPrefs.SetInt("PrefsAimAbsolute", 0);
		MenuController.AC.PlaySound((int) 0);
		ReInitializeWeaponController();
	}

	public virtual void ToggleStyle() {
		// GetInt returns 0 for a missing key, so with no saved choice the first toggle runs Style1
		// and stores 1.
		if ((PlayerPrefs.GetInt("PrefsAimAbsolute") == 0)) {
			Style1();
		} else {
			Style2();
		}
	}

	public virtual void ToggleParticles() {
		MenuController.AC.PlaySound((int) 0);
	}

	public virtual void ReInitializeWeaponController() {
		GameObject weaponController;
		weaponController = GameObject.FindWithTag("Weapon");
		// FindWithTag gives null when no active object carries the tag, and this check then skips
		// the message.
		if (((bool)weaponController)) {
			weaponController.SendMessage("Initialize");
		}
	}

	public virtual void ReInitializeAllAudioControllers() {
		UnityEngine.Object[] allAudioControllers;
		int i;
		// FindObjectsOfType returns only active loaded instances, so an AudioController on an
		// inactive object is not re-initialized.
		allAudioControllers = UnityEngine.Object.FindObjectsOfType(typeof(AudioController));
		AudioController currentAudioController;
		for (
		i = 0; (i < allAudioControllers.Length); ++i) {
			currentAudioController = ((AudioController)allAudioControllers[i]);
			currentAudioController.Initialize();
		}
	}

	public virtual void OpenFeint() {
		print(("MOVED AWAY!!"));
	}

	public virtual System.Collections.IEnumerator Return() {
		MenuController.AC.PlaySound((int) 0);
		// The input flags are cleared before MoveUp and the wait, and screen 0 is activated only
		// after the wait ends.
		if (MenuController.startMenu) {
			Deactivate();
			MenuController.MoveUp();
			yield return StartCoroutine(Wait.WaitForSecRealtime(((float) 1.0F)));
			MenuController.ActivateScreen((int) 0);
		} else {
			MenuController.transform.parent.gameObject.SendMessage("Deactivate");
		}
	}

	public virtual System.Collections.IEnumerator ReturnToMainMenu() {
		if (MenuController.startMenu) {
			StartCoroutine_Auto(Return());
		} else {
			MenuController.AC.PlaySound((int) 0);
			GameObject GCGO;
			GCGO = GameObject.FindWithTag("Finish");
			// Without a Finish-tagged object or its GameController, the fade and unpause are
			// skipped and MainMenu loads at once.
			if (((bool)GCGO)) {
				GameController GC;
				GC = ((GameController)GCGO.GetComponent("GameController"));
				if (((bool)GC)) {
					yield return GC.Fader.StartCoroutine_Auto(GC.Fader.FadeOut());
					GC.Unpause();
				}
			}
			Application.LoadLevel("MainMenu");
		}
	}

	public virtual void Activate() {
		mouse.inputOK = true;
		buttons.inputOK = true;
		sliders.inputOK = true;
		// The hider is destroyed only in the in-game copy; after that the check finds it gone and
		// does nothing.
		if ((!MenuController.startMenu && ((bool)hider))) {
			Destroy(hider);
		}
	}

	public virtual void Deactivate() {
		buttons.inputOK = false;
		sliders.inputOK = false;
		mouse.inputOK = false;
	}

	public virtual void Main() {
	}
}

#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
