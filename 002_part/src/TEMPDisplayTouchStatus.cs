/*
 * Each frame, shows the tap counts of all current touches joined into one GUI text. With no touch,
 * it shows the platform string stored in PlayerPrefs.
 */
using System;
using UnityEngine;

[System.Serializable] public class TEMPDisplayTouchStatus : MonoBehaviour
{
	public GUIText gT;
	public string device;
	public virtual void Start ()
	{
		device = PlayerPrefs.GetString("platform");
	}

	public virtual void Update ()
	{
		gT.text = string.Empty;
		foreach (Touch item in Input.touches)
		{
			gT.text += string.Empty + item.tapCount;
		}
		if (Input.touchCount < 1)
		{
			gT.text = device;
		}
	}
}
