using UnityEngine;
using System.Collections;

[System.Serializable]
public class Credits : MonoBehaviour {
	public MusicController
		MC;
	
	public Fader
		fader;
	
	public bool
		busy = true;
	
	// Use this for initialization
	public IEnumerator Start() {
		yield return fader.StartCoroutine(fader.FadeIn());
		
		busy = false;
	}
	
	// Update is called once per frame
	public void Update () {
		if(!busy) {//only accept one touch anywhere to return to main menu
			if(Input.touchCount > 0) {
		        Touch touch = Input.GetTouch(0);
				if(touch.phase == TouchPhase.Ended) {
					// Set first so further touch ends cannot start a second return.
					busy = true;
					StartCoroutine(BackToMainMenu());
				}
			}
		}
		
	}
	
	public IEnumerator BackToMainMenu() {
		// Music fades in parallel while the screen fade is awaited.
		MC.StartCoroutine(MC.FadeOutMusic(1.0f));
		
		yield return fader.StartCoroutine(fader.FadeOut());
		
		Application.LoadLevel("MainMenu");
	}
}
