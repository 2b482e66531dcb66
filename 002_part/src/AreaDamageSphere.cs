/*
 * Plays an expanding, fading explosion sphere: Start shrinks it, waits a distance-scaled delay,
 * shakes the main camera and calls Initialize, which plays the sound and sets on. Update then
 * grows the sphere until it reaches its original height, hides it, and destroys the object once
 * the audio ends.
 */
using UnityEngine;
[System.Serializable]
public class AreaDamageSphere : MonoBehaviour 
{
	public SphereCollider coll;
	public float startTime;
	public float startYPos;
	public Vector3 startScale;
	public float maxDist = 250;
	private float distPercent;
	public float waitTime;
	public float maxCameraShakeStrength = 1;
	public float fadeTime = 1;
	public Color explosionColor;
	public bool on = false;
	public bool over = false;

	public virtual System.Collections.IEnumerator Start()
	{
		renderer.material.color = explosionColor;
		startScale = transform.localScale;
		transform.localScale = transform.localScale * .0001f;
		var a = 1.0f;
		var c = renderer.material.color;
		c.a = a;
		renderer.material.color = c;
		startTime = Time.time;
		startYPos = transform.position.y;
		// For example, z = 125 with maxDist 250 gives 0.5, which halves both the shake strength
		// and the volume factor.
		distPercent =  Mathf.Abs(transform.position.z) / maxDist;
		// When waitTime is zero, the product is zero too, so the wait becomes 0.1 seconds.
		if(waitTime == 0)  waitTime = distPercent * waitTime + .1f;
		yield return new WaitForSeconds(waitTime);
		CameraShake shaker = Camera.main.gameObject.AddComponent("CameraShake") as CameraShake;
		if (shaker) shaker.Shake((1f - distPercent) * maxCameraShakeStrength, 1.0f, true);
		Initialize();
	}

	public virtual void Initialize()
	{
		if(PlayerPrefs.HasKey("PrefsSound"))
		{
			var sound = PlayerPrefs.GetInt("PrefsSound");
			if(sound > 0)
			{
				var vol = 1 - distPercent;
				// Far explosions get a floor, so vol 0.2 becomes 0.6, and a sound setting of 50
				// gives volume 0.3.
				if(vol < .4f)vol = .6f;
				audio.volume = sound * .01f * vol;
				print("Explosion volume: " + audio.volume);
				audio.Play();
			}
		}
		on = true;
		var pos = transform.position;
		pos.y = transform.position.y + 200;
		transform.position = pos;
	}

	public virtual void Update()
	{
		if(on)
		{
			if(transform.localScale.y < startScale.y) {
				transform.localScale = transform.localScale + Vector3.one * Time.deltaTime * 400;
				var alpha = renderer.material.color.a - Time.deltaTime * fadeTime;
				var color = renderer.material.color;
				color.a = alpha;
				renderer.material.color = color;
			}
			else
			{
				renderer.enabled = false;
				over = true;
				on = false;
				Destroy(coll);
			}
		}
		// Waits for the sound to finish before removing the object.
		if(over && !audio.isPlaying)Destroy(gameObject);
	}

	public virtual void Main() {}
}
