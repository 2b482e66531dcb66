/*
 * Emits particles for duration seconds, then stops emitting. After another destructionDelay it
 * destroys the whole object when destroyWhenDone is set. With the defaults of 1 and 1, the object
 * is gone two seconds after Start. ColorParticles tints the material through _TintColor.
 */
using System;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class ParticleShot : MonoBehaviour
{
	public float duration;
	public bool destroyWhenDone;
	public float destructionDelay;
	public ParticleShot() {
		duration = ((float) 1.0F);
		destroyWhenDone = true;
		destructionDelay = ((float) 1.0F);
	}

	public virtual System.Collections.IEnumerator Start() {
		particleEmitter.emit = true;
		yield return new WaitForSeconds(duration);
		particleEmitter.emit = false;
		yield return new WaitForSeconds(destructionDelay);
		if (destroyWhenDone) {
			Destroy(gameObject);
		}
	}

	public virtual void ColorParticles(Color col) {
		renderer.material.SetColor("_TintColor", col);
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
