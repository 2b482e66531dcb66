using UnityEngine;
using System.Collections;

// Slides a transform on one axis (x, or z when vertical: the 3D main menu of MainMenuGUI lies in
// the x-z plane) from one value to another in the given seconds of real time, so it also runs
// while the game is paused.
[System.Serializable]
public class MoveOMatic : MonoBehaviour
{
	public IEnumerator Move(Transform obj, float from, float to, float time, bool vertical)
	{
		float start = Time.realtimeSinceStartup;
		float t = 0;
		while (t < 1)
		{
			t = time > 0 ? Mathf.Clamp01((Time.realtimeSinceStartup - start) / time) : 1;
			Vector3 pos = obj.position;
			if (vertical)
				pos.z = Mathf.Lerp(from, to, t);
			else
				pos.x = Mathf.Lerp(from, to, t);
			obj.position = pos;
			yield return null;
		}
	}
}
