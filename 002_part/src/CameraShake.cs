/*
 * Jitters the object's local position around the point captured by Shake on each physics step,
 * then removes itself and restores that point once duration seconds have passed.
 */
using UnityEngine;

[System.Serializable]
public class CameraShake : MonoBehaviour {
	public float
		duration = 1f,
		maxStrength = 0.4f;
	
	float
		startTime;
	
	
	public bool
		alwaysMaxStrength;
	
	
	
	Vector3
		startPos;
	
	// Use this for initialization
	public void Start () {
	
	}
	
	public void Shake(float dur) {
		Shake(0.4f, dur, true);
	}
	
	public void Shake(float str, float dur, bool alwaysMax) {
		
		maxStrength = str;
		duration = dur;
		alwaysMaxStrength = alwaysMax;
		
		Shake();
		
	}
	
	public void Shake() {
		
		startPos = transform.localPosition;
		
		startTime = Time.time;
		
	}
	
	public void FixedUpdate () {
		
		// onUnitSphere puts every offset exactly maxStrength away, while insideUnitSphere allows
		// any distance up to it.
		if(alwaysMaxStrength)
			transform.localPosition = startPos + (Random.onUnitSphere * maxStrength);
		else
			transform.localPosition = startPos + (Random.insideUnitSphere * maxStrength);
		
		if(Time.time - startTime > duration) {
			Destroy(this);
			transform.localPosition = startPos;
		}
		
	}
}
