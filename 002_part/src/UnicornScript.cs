/*
 * Plays one random clip from anims with a sound. If the object is still alive when the clip's
 * length has passed, it hurts the avatar by 5, plays the sound again, shakes the main camera and
 * destroys itself. SelfDestruct removes it without that penalty.
 */
using System;
using UnityEngine;

[System.Serializable] public class UnicornScript : MonoBehaviour
{
	public AvatarController avatar;
	public AudioController AC;
	public float startTime;
	public float duration=3.0F;
	public float split;
	public Vector3 startPos;
	public Vector3 endPos;
	public AnimationClip[] anims = new AnimationClip[1];
	public int selectedClip;
	public virtual void Start ()
	{
		// Integer Range excludes the upper bound, so the index stays inside anims.
		selectedClip = UnityEngine.Random.Range(0, anims.Length);
		duration = anims[selectedClip].length;
		startTime = Time.time;
		animation.AddClip(anims[selectedClip], anims[selectedClip].name);
		animation.clip = anims[selectedClip];
		animation.Play();
		AC.PlaySound(1);
	}

	public virtual void Update ()
	{
		if (Time.time - startTime > duration)
		{
			avatar.Hurt(5);
			AC.PlaySound(1);
			CameraShake camShake = ((CameraShake) Camera.main.gameObject.AddComponent("CameraShake"));
			camShake.Shake(0.2F, 0.3F, true);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void SelfDestruct ()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
