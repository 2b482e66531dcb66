/*
 * Runs an in-game menu that opens when the device is held upright. Opening shows menuGroup, pauses
 * the GameController, and sets check to match markersOn. While it is open, each touch release is
 * read by region. In the bottom strip, x past 430 fades out and loads MainMenu, while x from 370
 * to 430 closes the menu. In the band from 82 to 240, x between 134 and 184 shows or hides
 * markerGroup and check. Start blocks all input for the first 3 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class js : MonoBehaviour
{
	public GameController GC;
	public bool deactivated;
	public bool alwaysOff;
	public bool on;
	public GameObject menuGroup;
	public bool markersOn;
	public GameObject markerGroup;
	public GameObject check;
	public js() {
	}

	public virtual IEnumerator Start() {
		deactivated = true;
		menuGroup.SetActiveRecursively(false);
		yield return new WaitForSeconds(((float) 3.0F));
		deactivated = false;
	}

	public virtual void Update() {
		if (!deactivated) {
			if (((Input.deviceOrientation == DeviceOrientation.Portrait) && !on)) {
				Activate();
			}
			if (on) {
				foreach (Touch t in Input.touches) {
					if ((t.phase == TouchPhase.Ended)) {
						// Positions are in pixels from the bottom left. A touch at exactly y 82
						// falls in neither band.
						if ((t.position.y > 0)) {
							if ((t.position.y < 82)) {
								if ((t.position.x > 430)) {
									// Every qualifying release starts its own LoadScene, so two
									// touches ending in one frame start two.
									StartCoroutine(LoadScene("MainMenu"));
								} else {
									if (((t.position.x > 370) && on)) {
										StartCoroutine(Deactivate());
									}
								}
							} else {
								if ((t.position.y > 82)) {
									if ((t.position.y < 240)) {
										if ((t.position.x > 134)) {
											if ((t.position.x < 184)) {
												if (markersOn) {
													markersOn = false;
													markerGroup.SetActiveRecursively(false);
													check.active = false;
												} else {
													markersOn = true;
													markerGroup.SetActiveRecursively(true);
													check.active = true;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public virtual IEnumerator LoadScene(string sceneName) {
		// WaitForSeconds runs on scaled time; with timeScale at 0 the 1.6 second wait below would
		// never finish.
		Time.timeScale = ((float) 1.0F);
		GameObject fadeoutx;
		fadeoutx = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("ALL/GUI/FadeOut")));
		FadeFromBlackGUITextureAndDestroyGameObject fadeoutScript;
		fadeoutScript = ((FadeFromBlackGUITextureAndDestroyGameObject)fadeoutx.GetComponent("FadeFromBlackGUITextureAndDestroyGameObject"));
		// The FadeOut prefab is loaded from Resources and its lengthWait is set to 0.1 before the
		// scene change.
		fadeoutScript.lengthWait = ((float) 0.1F);
		yield return new WaitForSeconds(((float) 1.6F));
		Application.LoadLevel("MainMenu");
	}

	public virtual void AlwaysOff() {
		deactivated = true;
		alwaysOff = true;
		if (on) {
			// The open menu is closed and the game unpaused straight away. With alwaysOff set,
			// Deactivate's lockout does not lift afterward.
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
		menuGroup.SetActiveRecursively(true);
		GC.Pause();
		if (markersOn) {
			check.active = true;
		} else {
			check.active = false;
		}
	}

	public virtual IEnumerator Deactivate() {
		on = false;
		menuGroup.SetActiveRecursively(false);
		GC.StartCoroutine_Auto(GC.Unpause(((float) 0.5F)));
		// A 3 second lockout after closing keeps an upright device from reopening it at once;
		// after AlwaysOff the lock stays until DeactivateAlwaysOff.
		deactivated = true;
		yield return new WaitForSeconds(((float) 3.0F));
		deactivated = alwaysOff;
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
