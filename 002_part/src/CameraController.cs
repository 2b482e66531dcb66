/*
 * Swings the camera between a gameplay pose and a menu pose: entering the menu turns it to local
 * yaw 0 and pushes it 50 units along world z, while leaving turns it back to yaw 180 and restores
 * the local position to startPos.
 */
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour {
	
	public bool
		menuMode;
	
	public Vector3
		startPos = new Vector3(0,0.9491446f,24.02294f),
		startRot = new Vector3(0,180,0);
	
	// Use this for initialization
	public void Start () {
	
	}
	

	public void ToggleMenuMode() {
		if(menuMode) {
			Vector3
				thisRot;
			thisRot = transform.localEulerAngles;
			thisRot.y = 180;
			transform.localEulerAngles = thisRot;
			transform.localPosition = startPos;
			menuMode = false;
		} else {
			Vector3
				thisRot;
			thisRot = transform.localEulerAngles;
			thisRot.y = 0;
			transform.localEulerAngles = thisRot;
			
			float
				endVal = transform.position.z + 50;
					
			Vector3
				thisPos;
			thisPos = transform.position;
			thisPos.z = endVal;
			transform.position = thisPos;
			
			menuMode = true;
		}
	}
	
	/// <summary>
	/// Unlike the toggle, this runs the chosen branch even when already in that mode, so two calls
	/// with true move the camera 100 units in z.
	/// </summary>
	public void ToggleMenuMode(bool state) {
		if(state) {
			Vector3
				thisRot;
			thisRot = transform.localEulerAngles;
			thisRot.y = 0;
			transform.localEulerAngles = thisRot;
			
			float
				endVal = transform.position.z + 50;
					
			Vector3
				thisPos;
			thisPos = transform.position;
			thisPos.z = endVal;
			transform.position = thisPos;
			
			menuMode = true;
		} else {
			Vector3
				thisRot;
			thisRot = transform.localEulerAngles;
			thisRot.y = 180;
			transform.localEulerAngles = thisRot;
			transform.localPosition = startPos;
			menuMode = false;
		}
	}
}
