/*
 * Fades a full-screen GUITexture, and an optional GUIText caption, between clear and covered.
 * Timing uses real time, so fades keep running while game time is paused. Every public fade method
 * runs the Fade coroutine, with alpha 0 for clear and 0.5 for covered, and the fade-in and
 * fade-out methods then record the result in @out. The busy flag makes overlapping fades wait
 * their turn. SwitchIn and SwitchOut set the end states at once, without animating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

//This script fades in from or out to the specified guiTexture color - that means it takes it over.
//Attach this script as a component of the scene's main camera.
//Start and End fading by calling FadeIn() or FadeOut() from nearly anywhere.

[System.Serializable]
public class Fader : MonoBehaviour {

	public GUIText loadingText;
	/// <summary>
	/// True while a Fade coroutine runs; any other Fade call waits on it, so two fades never drive
	/// the alpha at once.
	/// </summary>
	public bool busy = false;
	/// <summary>
	/// Fade-in and fade-out methods update this only after their fade has finished.
	/// </summary>
	public bool @out = false;

	public Fader() {
	}

	public virtual void Awake() {
		if(@out) {
			SwitchOut();
		} else {
			SwitchIn();
		}
	}

	public virtual void Start() {
	}

	public virtual IEnumerator FadeIn() {
		yield return StartCoroutine(Fade(0.5f, 0, 2));
		@out = false;
	}

	public virtual IEnumerator FadeIn(float sec) {
		yield return StartCoroutine(Fade(0.5f, 0, sec));
		@out = false;
	}

	public virtual IEnumerator FadeInAndSendMessage(string message, GameObject target) {
		yield return StartCoroutine(Fade(0.5f, 0, 2));
		@out = false;
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	public virtual IEnumerator FadeInAndSendMessage(float sec, string message, GameObject target) {
		yield return StartCoroutine(Fade(0.5f, 0, sec));
		@out = false;
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	public virtual IEnumerator FadeOut() {
		yield return StartCoroutine(Fade(0, 0.5f, 2));
		@out = true;
	}

	public virtual IEnumerator FadeOut(float sec) {
		yield return StartCoroutine(Fade(0, 0.5f, sec));
		@out = true;
	}

	public virtual IEnumerator FadeOutAndSendMessage(string message, GameObject target) {
		yield return StartCoroutine(Fade(0, 0.5f, 2));
		@out = true;
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	public virtual IEnumerator FadeOutAndSendMessage(float sec, string message, GameObject target) {
		yield return StartCoroutine(Fade(0, 0.5f, sec));
		@out = true;
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Fades from end to middle, holds for 0.2 real seconds, then fades back to end, each leg with
	/// the default duration of 2.
	/// </summary>
	public virtual IEnumerator FadeOver(float end, float middle) {
		yield return StartCoroutine(Fade(end, middle, 2));
		yield return StartCoroutine(Wait.WaitForSecRealtime(0.2f));
		yield return StartCoroutine(Fade(middle, end, 2));
	}

	public virtual IEnumerator FadeOver() {
		yield return StartCoroutine(Fade(0, 0.5f, 2));
		yield return StartCoroutine(Wait.WaitForSecRealtime(0.2f));
		yield return StartCoroutine(Fade(0.5f, 0, 2));
	}

	/// <summary>
	/// Waits in real seconds, so Time.timeScale does not affect the delay.
	/// </summary>
	public virtual IEnumerator SwitchIn(float sec) {
		yield return StartCoroutine(Wait.WaitForSecRealtime(sec));
		SwitchIn();
	}

	public virtual void SwitchIn() {
		guiTexture.enabled = false;
		if(loadingText) {
			loadingText.enabled = false;
		}
		@out = false;
	}

	public virtual IEnumerator SwitchOut(float sec) {
		yield return StartCoroutine(Wait.WaitForSecRealtime(sec));
		SwitchOut();
	}

	public virtual void SwitchOut() {
		guiTexture.enabled = true;
		
		Color tmp__1 = guiTexture.color;
		float tmp__0;
		// An alpha of 0.5 is the value a fade-out ends on, so a switched-out screen matches a
		// faded-out one.
		tmp__1.a = tmp__0 = (1-0.5f);
		guiTexture.color = tmp__1;
		if(loadingText) {
			loadingText.enabled = true;
			// The caption shows fully, as at the end of a fade-out.
			Color tmp__3 = loadingText.material.color;
			tmp__3.a = 1;
			loadingText.material.color = tmp__3;
		}
		@out = true;
	}

	public virtual IEnumerator Fade(float from, float to, float sec) {
		// Polls every 0.2 real seconds until the running fade clears busy.
		while(busy) {
			yield return StartCoroutine(Wait.WaitForSecRealtime(0.2f));
		}
		busy = true;
		float startTime = Time.realtimeSinceStartup;
		
		guiTexture.enabled = true;
		if(loadingText) {
			loadingText.enabled = true;
		}
		
		Color tmp__5 = guiTexture.color;
		float tmp__4;
		tmp__5.a = tmp__4 = from;
		guiTexture.color = tmp__5;
		// Fades a texture and the text out/in over the current GUI.

		float xPos = from;
		// sec becomes the SmoothDamp smooth time; for example, the default 2 gives 0.66.
		sec *= 0.33f;
		
		bool valueReached = false;
		float xVel = 0.0f;
		float myDTime = Time.realtimeSinceStartup;
		while(!valueReached) {
			// The real time since the last frame is passed as deltaTime, which keeps the fade
			// moving when Time.timeScale is 0.
			xPos = Mathf.SmoothDamp(xPos, to, ref xVel, sec, float.PositiveInfinity, Time.realtimeSinceStartup-myDTime);
			myDTime = Time.realtimeSinceStartup;
			
			Color tmp__9 = guiTexture.color;
			float tmp__8;
			tmp__9.a = tmp__8 = xPos;
			guiTexture.color = tmp__9;
			if(loadingText) {
				Color tmp__13 = loadingText.material.color;
				float tmp__12;
				// The caption's alpha is twice the texture's, so a texture range of 0 to 0.5 gives
				// text alpha from 0 to 1.
				tmp__13.a = tmp__12 = (xPos*2);
				loadingText.material.color = tmp__13;
			}
			// SmoothDamp only approaches its target, so the loop ends once the value is within
			// 0.01 of it.
			if(to<from && xPos<to+0.01f) {
				valueReached = true;
			}
			if(to>from && xPos>to-0.01f) {
				valueReached = true;
			}
			yield return null;
		}

		//make sure there are no mistakes with the values
		
		Color tmp__17 = guiTexture.color;
		float tmp__16;
		// Snaps to the exact target, because the loop may stop up to 0.01 short.
		tmp__17.a = tmp__16 = to;
		guiTexture.color = tmp__17;
		if(loadingText) {
			
			Color tmp__21 = loadingText.material.color;
			float tmp__20;
			tmp__21.a = tmp__20 = (to*2);
			loadingText.material.color = tmp__21;
		}
		//deactivate the GUI and the GUIText after the fade
		if(to==0) {
			guiTexture.enabled = false;
			if(loadingText) {
				loadingText.enabled = false;
			}
		}

		print("Fader arrived! " + to);
		print("Time taken: " + (Time.realtimeSinceStartup - startTime));
		// Clearing busy lets the next waiting Fade begin.
		busy = false;
	}

}
