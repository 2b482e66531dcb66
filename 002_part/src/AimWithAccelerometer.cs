using UnityEngine;
 
/*
	This script enables aiming with the phone's accelerometer.
*/
 
[System.Serializable]
public class AimWithAccelerometer : MonoBehaviour {
public GUITexture crosshair;			// crosshair texture
public float xfactor = 4;				// exaggeration factor
public float yfactor = 4;
public int crosshairWidth = 128;		// crosshair width in pixel
public int crosshairHeight = 128;		// crosshair height in pixel
 
// initialize
public void Start() {
	GetCrosshairDimensions();
}
 
// receives crosshair dimensions
public void GetCrosshairDimensions() {
	crosshairWidth = (int)crosshair.pixelInset.width;
	crosshairHeight = (int)crosshair.pixelInset.height;
}
 
// function for swapping crosshair textures after activating a new weapon
public void ChangeCrosshairTexture(Texture2D newtex) {
	crosshair.texture = newtex;
	GetCrosshairDimensions();
}
 
// main function: calculate positions from accelerometer values
public void Update() {
	// Tilt is read from acceleration.y for horizontal and acceleration.x for vertical, which
	// matches a landscape hold; at factor 4, a reading of 0.25 moves the crosshair 240 pixels. The
	// inset is offset by half the crosshair, so a level phone centres it.
	crosshair.pixelInset = new Rect(-Input.acceleration.y*xfactor*240-crosshairWidth*.5f, crosshair.pixelInset.y, crosshair.pixelInset.width, crosshair.pixelInset.height);
	crosshair.pixelInset = new Rect(crosshair.pixelInset.x, Input.acceleration.x*yfactor*160-crosshairHeight*.5f, crosshair.pixelInset.width, crosshair.pixelInset.height);
}
 
public void Main () {}
}
