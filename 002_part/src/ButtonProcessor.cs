/*
 * Routes the first touch to a set of Button components each frame, turning touch phases into Down,
 * Up and short or long Press calls. A short Delay after each press sets paused so Update ignores
 * touches, and toggles can be cleared first to behave as radio buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ButtonProcessor : MonoBehaviour
{
	public bool inputOK = true; // kept off to avoid multiple launches
	public bool paused;
	public Button[] buttonArray = new Button[1];
	public bool autoFillArray = false;
	public bool togglesActAsRadioButtons;
	
	void Awake()
	{
		if (autoFillArray)
		{
			Component[] compButtons = gameObject.GetComponents(typeof(Button));
			int nButtons = compButtons.Length;
			buttonArray = new Button[nButtons];
			for (int i = 0; i < compButtons.Length; i++)
				buttonArray[i] = ((Button)compButtons[i]);			
		}
	}
	
	/// <summary>
	/// Real time when the touch began inside a button; -1 means no press has begun.
	/// </summary>
	private float touchStartTime = -1;
	
	// Update is called once per frame
	void Update()
	{
		if(inputOK)
		if(!paused)
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			// check for each button
			for (int i=0; i<buttonArray.Length; i++)
				 if (!buttonArray[i].isGrey && !buttonArray[i].hidden)
				if (buttonArray[i].activeAreaRect.Contains(touch.position))
			{
				if (touch.phase == TouchPhase.Began) // touch started inside button
				{
					touchStartTime = Time.realtimeSinceStartup ;
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					if(togglesActAsRadioButtons)
						UnToggleAll();
					// Example: a touch begun at 10.0 and ended at 11.5 has lasted 1.5 seconds,
					// over 1.2, so it is a long press.
					if (Time.realtimeSinceStartup - touchStartTime > 1.2f && touchStartTime > 0)
					{
						buttonArray[i].StartCoroutine(buttonArray[i].Press(true));
					}
					else
						buttonArray[i].Press();
					// Any release ends the press, so a later touch that slides onto a button
					// starts with no press begun.
					touchStartTime = -1;
					StartCoroutine(Delay());
				}
				else if (touch.phase == TouchPhase.Stationary && Time.realtimeSinceStartup - touchStartTime > 2.2f &&touchStartTime > 0 )
				{
					buttonArray[i].StartCoroutine(buttonArray[i].Press(true));
					touchStartTime = -1;
					inputOK = false;
				}
				// Down also runs on the release frame; the Press coroutine then sets the final
				// textures after its wait.
				buttonArray[i].Down(); 
			}
			else
				buttonArray[i].Up();
			
		}
	
	}
	
	public void Press(int id)
	{
		if(togglesActAsRadioButtons)
			UnToggleAll();
		buttonArray[id].Press();
		StartCoroutine(Delay());
	}
	
	public IEnumerator Press(int id, bool unpause)
	{
		if(unpause)
		{
			paused = false;
			// Polls every 0.1 real seconds until the button's previous press finishes, since
			// Button.Press ignores calls while pressed is set.
			while(buttonArray[id].pressed)
				yield return StartCoroutine(Wait.WaitForSecRealtime(0.1f));
		}
		Press(id);
	}
	
	public IEnumerator Delay()
	{
		paused = true;
		yield return StartCoroutine(Wait.WaitForSecRealtime(.1f));
		paused = false;
	}
	
	public void ReInitializeAll()
	{
		for (int i=0; i<buttonArray.Length; i++)
			 buttonArray[i].Initialize();
	}
	
	public void UnToggleAll()
	{
		for (int i=0; i<buttonArray.Length; i++)
			 if (buttonArray[i].isToggle)
		{
			  buttonArray[i].toggleOn = false;
			  buttonArray[i].Initialize();
			
		}
	}
	
	public void HideAll()
	{
		print("Hide all buttons");
		for (int i=0; i<buttonArray.Length; i++)
			 buttonArray[i].Hide();
		print("All buttons hidden");
	}
	
	public void UnHideAll()
	{
		print("UnHide all buttons");
		for (int i=0; i<buttonArray.Length; i++)
			 buttonArray[i].UnHide();
		print("All buttons UNhidden");
	}
}
