/*
 * Behead moves the head and both rainbow transforms under this object and always returns true.
 */
using System;
using UnityEngine;

[System.Serializable] public class TEMP_unparentDeathHack : MonoBehaviour
{
	public Transform head;
	public Transform rainbowTop;
	public Transform rainbowBottom;
	public virtual bool Behead ()
	{
		head.parent = transform;
		rainbowTop.parent = transform;
		rainbowBottom.parent = transform;
		return true;
	}
}
