/*
 * Queues every clip in the object's animation, one per frame, so they play in sequence.
 */
using System;
using UnityEngine;

[System.Serializable] public class TESTPlayAllAnims : MonoBehaviour
{
	public virtual System.Collections.IEnumerator Start ()
	{
		foreach (AnimationState state in animation)
		{
			animation.PlayQueued(state.clip.name);
			yield return null;
		}
	}

	public virtual void Update ()
	{
	}
}
