/*
 * Waits playInSec seconds after Start, 2 by default, then plays the default clip of this object's
 * Animation component.
 */
using System;
using System.Collections;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class PlayAnimInSec : MonoBehaviour
{
	public float playInSec;
	public PlayAnimInSec() {
		playInSec = ((float) 2.0F);
	}

	public virtual IEnumerator Start() {
		yield return new WaitForSeconds(playInSec);
		animation.Play();
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
