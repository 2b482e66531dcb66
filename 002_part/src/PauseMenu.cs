/*
 * Runs a pause button in the top right of the screen. A click or a single-touch release there
 * loads the main menu prefab from Resources, parents it under this object, marks it as an in-game
 * copy and pauses the GameController. Deactivate destroys that copy and unpauses. Start sets
 * deactivated, so nothing opens until DeactivateAlwaysOff clears it.
 */
using System;
using System.Collections;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class PauseMenu : MonoBehaviour
{
	public GameController GC;
	public string mainMenuPrefabPath;
	public GameObject mM;
	public bool deactivated;
	public bool alwaysOff;
	public bool on;
	public GameObject menuGroup;
	public GameObject backDrop;
	public PauseMenu() {
	}

	public virtual void Start() {
		deactivated = true;
	}

	public virtual void Update() {
		if (!deactivated) {
			Mouse();
			// Only exactly one touch is read. It counts on release, in pixels from the bottom left
			// corner, past 760 by 445.
			if (((Input.touchCount > 0) && (Input.touchCount < 2))) {
				Touch touch;
				touch = Input.GetTouch((int) 0);
				if ((touch.phase == TouchPhase.Ended)) {
					if ((touch.position.x > 760)) {
						if ((touch.position.y > 445)) {
							if (!on) {
								Activate();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// If the menu is open it closes and the game unpauses at once. Because alwaysOff is now true,
	/// Deactivate ends by leaving the lock set.
	/// </summary>
	public virtual void AlwaysOff() {
		deactivated = true;
		alwaysOff = true;
		if (on) {
			StartCoroutine_Auto(Deactivate());
			GC.Unpause();
		}
	}

	public virtual void DeactivateAlwaysOff() {
		deactivated = false;
		alwaysOff = false;
	}

	public virtual void Activate() {
		on = true;
		GC.CameraController.ToggleMenuMode(true);
		// Setting startMenu false makes the Options screens in this copy take their in-game
		// branches. It also hands over the GameController's AudioController for their sounds.
		mM = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(mainMenuPrefabPath), new Vector3(((float) 0.03F), ((float) (-1)), ((float) 0)), Quaternion.identity));
		backDrop.active = true;
		MenuController MenuControllerScript;
		MenuControllerScript = ((MenuController)mM.GetComponent("MenuController"));
		MenuControllerScript.startMenu = false;
		MenuControllerScript.AC = GC.AudioController;
		mM.transform.parent = transform;
		GC.Pause();
	}

	public virtual IEnumerator Deactivate() {
		on = false;
		Destroy(mM);
		backDrop.active = false;
		GC.StartCoroutine_Auto(GC.Unpause(((float) 0.5F)));
		GC.CameraController.ToggleMenuMode(false);
		// Locks out reopening for 3 seconds after closing, or until DeactivateAlwaysOff after
		// AlwaysOff.
		deactivated = true;
		yield return new WaitForSeconds(((float) 3.0F));
		deactivated = alwaysOff;
	}

	public virtual void Mouse() {
		if (Input.GetMouseButtonDown(0)) {
			// Unlike the touch path, the mouse opens the menu on press, not release, and uses a
			// smaller corner bound of 720 by 430.
			if ((Input.mousePosition.x > 720)) {
				if ((Input.mousePosition.y > 430)) {
					if (!on) {
						Activate();
					}
				}
			}
		}
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
