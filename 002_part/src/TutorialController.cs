/*
 * StartUp plays the tutorial movie full screen over black, and a touch cancels it. on and busy are
 * set before the call and cleared as soon as it returns.
 */
using System;
using UnityEngine;

[System.Serializable] public class TutorialController : MonoBehaviour
{
	public bool on;
	public bool busy;
	public int step;
	public Fader screen01Fader;
	public Fader screen02Fader;
	public virtual void StartUp ()
	{
		on = true;
		busy = true;
		iPhoneUtils.PlayMovie("tutorial.m4v", Color.black, iPhoneMovieControlMode.CancelOnTouch);
		on = false;
		busy = false;
	}

	public virtual void Next ()
	{
	}

	public virtual void Update ()
	{
	}
}
