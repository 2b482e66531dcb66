/*
 * Once startUpDelay seconds have passed since Start, sends message to the object, StartUp by
 * default. It then removes this component so the message goes out only once.
 */
using System;
using UnityEngine;

[System.Serializable] public class TEMP_StartMeUp : MonoBehaviour
{
	public string message = "StartUp";
	public float startUpDelay;
	private float startTime;
	public virtual void Start ()
	{
		startTime = Time.time;
	}

	public virtual void Update ()
	{
		if (Time.time - startTime > startUpDelay)
		{
			gameObject.SendMessage(message);
			UnityEngine.Object.Destroy(this);
		}
	}
}
