/*
 * Turns off the object's particle emission sec seconds after it starts.
 */
using System;
using UnityEngine;

[System.Serializable] public class StopParticlesIn : MonoBehaviour
{
	public float sec = 1.0F;
	public virtual System.Collections.IEnumerator Start ()
	{
		yield return new WaitForSeconds(sec);
		particleEmitter.emit = false;
	}
}
