/*
 * WaitForSecRealtime yields every frame until sec seconds of real time have passed, whatever
 * Time.timeScale is. Run it through StartCoroutine.
 */
using System;
using UnityEngine;

[System.Serializable] public class Wait : MonoBehaviour
{
	public static System.Collections.IEnumerator WaitForSecRealtime (float sec)
	{
		float waitTime = Time.realtimeSinceStartup + sec;
		while (Time.realtimeSinceStartup < waitTime)
		{
			yield return null;
		}
	}
}
