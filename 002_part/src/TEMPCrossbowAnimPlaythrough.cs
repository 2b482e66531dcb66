/*
 * At start, queues six clips, each named namestring plus a suffix, to play back to back: Switch,
 * Ready, Fire, Load, Ready again, then Death.
 */
using System;
using UnityEngine;

[System.Serializable] public class TEMPCrossbowAnimPlaythrough : MonoBehaviour
{
	public string namestring;
	public virtual void Start ()
	{
		animation.PlayQueued(namestring + "Switch");
		animation.PlayQueued(namestring + "Ready");
		animation.PlayQueued(namestring + "Fire");
		animation.PlayQueued(namestring + "Load");
		animation.PlayQueued(namestring + "Ready");
		animation.PlayQueued(namestring + "Death");
	}
}
