/*
 * On-screen button drawn with up, down and grey GUI textures, one active at a time. Initialize
 * picks the texture from hidden, isGrey and toggle state and builds the touch rectangle; a driver
 * calls Down and Up for touch feedback and Press to fire. Press sends message or longMessage to
 * messageTarget, holds for stayDownForSec in real time, then flips toggle state and restores
 * textures.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Button : MonoBehaviour
{	
	public string buttonName;
	public string message;
	public string longMessage;
	public GameObject messageTarget;
	
	// GUI textures
	public GUITexture imgUp;
	public GUITexture imgDown;
	public GUITexture imgGrey;
	
	public Rect activeAreaRect;
	
	public float stayDownForSec = .1f;
	public bool pressed = false;
	
	public bool isGrey = false;
	public bool hidden = false;

	public bool isToggle;
	public bool toggleOn = false;
	
	public void Awake()
	{
		// if no message target is indicated, send message to itself
		if (!messageTarget)
			messageTarget = gameObject;
	}
	
	public void Start()
	{		
		Initialize();
	}
	
	public void Initialize()
	{
		// initial image setup: set srtting.active to false for all others, if any others are active
		if (!hidden)
		if (isGrey)
		{
			if (imgUp)
				imgUp.gameObject.active = false;
			if (imgDown)
				imgDown.gameObject.active = false;
			if (imgGrey)
				imgGrey.gameObject.active = true;
		}
		else if (isToggle && toggleOn)
		{
			if (imgGrey)
				imgGrey.gameObject.active = false;
			if (imgUp)
				imgUp.gameObject.active = false;
			if (imgDown)
				imgDown.gameObject.active = true;	
		}
		else
		{
			if (imgDown)
				imgDown.gameObject.active = false;
			if (imgGrey)
				imgGrey.gameObject.active = false;
			if (imgUp)
				imgUp.gameObject.active = true;
		} 
		else
		{
			if (imgGrey)
				imgGrey.gameObject.active = false;
			if (imgUp)
				imgUp.gameObject.active = false;
			if (imgDown)
				imgDown.gameObject.active = false;
		}
		// create & position the rect area for touch input
		activeAreaRect.width = imgUp.pixelInset.width;
		activeAreaRect.height = imgUp.pixelInset.height;
		activeAreaRect.x = imgUp.pixelInset.x;
		// This works out to pixelInset.y: for height 50 and y 10, -50 + 10 + 50 gives 10.
		activeAreaRect.y =  - activeAreaRect.height + imgUp.pixelInset.y + imgUp.pixelInset.height ;
	}
	
	public IEnumerator Press(bool longPress)
	{
		// The pressed flag drops repeat presses until the texture swap below finishes.
		if (!pressed)
		{
			pressed = true;
			print("button " + buttonName + " pressed!");
			
			if (message != string.Empty)
			if (!longPress || longMessage == string.Empty)
				messageTarget.SendMessage(message);
			if (longPress && longMessage != string.Empty)
				messageTarget.SendMessage(longMessage);
			// pause for texture swapping
			yield return StartCoroutine(Wait.WaitForSecRealtime(stayDownForSec));
			if (!hidden)
			if (isToggle)
			if(toggleOn)
			{
				if (imgDown)
					imgDown.gameObject.active = false;
				if (imgUp)
					imgUp.gameObject.active = true;
				toggleOn = false;
			}
			else 
			{
				if(imgUp)
					imgUp.gameObject.active = false;
				if(imgDown)
					imgDown.gameObject.active = true; 
				toggleOn = true;		
			} 
			else
			{
				if (imgDown)
					imgDown.gameObject.active = false;
				if(imgUp)
					imgUp.gameObject.active = true;
			}
			pressed = false;		
		}		
	}
	 
	public void Press()
	{
		StartCoroutine(Press(false));
	}
	
	public void Down()
	{
		// While held, a toggle shows the texture of the state it would switch to.
		if (isToggle)
		if (toggleOn)
		{
			if (imgDown)
				imgDown.gameObject.active = false;
			if (imgUp)
				imgUp.gameObject.active = true;
		}
		else 
		{
			if (imgUp)
				imgUp.gameObject.active = false;
			if (imgDown)
				imgDown.gameObject.active = true;
		}
		else
		{
			if (imgUp)
				imgUp.gameObject.active = false;
			if (imgDown && !imgDown.gameObject.active)
				imgDown.gameObject.active = true;
		}
	}
	
	public void Up()
	{
		if (isToggle)
		if (toggleOn)
		{
			// Up runs each frame for buttons not under the touch, so active flags are checked to
			// skip redundant writes.
			if (imgUp && imgUp.gameObject.active)
				imgUp.gameObject.active = false;
			if (imgDown && !imgDown.gameObject.active)
				imgDown.gameObject.active = true;
		}
		else 
		{
			if (imgDown && imgDown.gameObject.active)
				imgDown.gameObject.active = false;
			if (imgUp && !imgUp.gameObject.active)
				imgUp.gameObject.active = true;  
		}
		else 
		{
			if (imgDown && imgDown.gameObject.active)
				imgDown.gameObject.active = false;
			if (imgUp && !imgUp.gameObject.active)
				imgUp.gameObject.active = true;  
		}
	}
	
	public void Hide() // also to be called by ButtonProcessor
	{
		print("Hide Button " + buttonName);
		hidden = true;
		// hide images
		if(imgUp)
			imgUp.gameObject.active = false;
		if(imgDown)
			imgDown.gameObject.active = false;  
		if(imgGrey)
			imgGrey.gameObject.active = false;  		
	}
	
	public void UnHide()
	{
		// to be called by ButtonProcessor only
		// indiviual button is only unhidden within ReinitializeAll function()
		hidden = false;
	}
}
