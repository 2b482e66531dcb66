/*
 * Sets BearzookaLoad to play once, starts and then stops BearzookaSwitch, and then plays
 * BearzookaLoad.
 */
using System;
using UnityEngine;

[System.Serializable] public class TESTBearzookaAnimProblem : MonoBehaviour
{
	public virtual void Start ()
	{
		animation["BearzookaLoad"].wrapMode = WrapMode.Once;
		animation.Play("BearzookaSwitch");
		animation.Stop();
		animation.Play("BearzookaLoad");
	}
}
