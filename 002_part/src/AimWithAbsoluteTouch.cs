using UnityEngine;
 
/*
	This script enables aiming with absolute touch within a specified touch area. The aiming/turning speed depends
	on the touch position within the touch area and can range from 0% (in the area's center) to 100% (at the area's
	borders). This mode is good for games like flight simulators or 3rd person games where aiming and turning are combined.
	
	The main work is done in the script's Update() function.
*/
 
[System.Serializable]
public class AimWithAbsoluteTouch : MonoBehaviour {
/// <summary>
/// The crosshair's pixelInset is in pixels relative to screen center, so inset x plus half the
/// width gives the aim offset from center.
/// </summary>
public GUITexture crosshair;						// crosshair texture
public int crosshairWidth = 128;					// crosshair width in pixel
public int crosshairHeight = 128;					// crosshair height in pixel
public Vector2[] fingerStartPos = new Vector2[5];	// touch start positions of each finger
public float[] fingerStartTime = new float[5];		// touch start times of each finger
public Vector2 borderPadding = new Vector2(5,5);	// virtual border padding for accurate shooting when crosshair is out of touch area
public float multiFactor = 1f;						// to fire with better accuracy from near-border-positions, some exaggeration is added
public WeaponController WeaponController;			// reference to WeaponController
 
public Rect touchArea = new Rect(295, 5, 180, 120);	// area in pixels where turning/aiming with movement of thumb is allowed
public Vector2 areaFactor = new Vector2(1,1);		// internal values
 
// initialize
public void Start() {
	GetCrosshairDimensions();
	
	// initialize factors with touch area borders
	areaFactor.x = 480/touchArea.width;
	// Maps the touch area onto a 480x320 screen: the default 180x120 area gives factors of about
	// 2.67 both ways.
	areaFactor.y = 320/touchArea.height;
}
 
// receives crosshair dimensions
public void GetCrosshairDimensions() {
	// Cached sizes drive the centering and shot-position math, so they must be refreshed whenever
	// the texture or inset size changes.
	crosshairWidth = (int)crosshair.pixelInset.width;
	crosshairHeight = (int)crosshair.pixelInset.height;
}
 
// function for swapping crosshair textures after activating a new weapon
public void ChangeCrosshairTexture( Texture2D newtex) {
	crosshair.texture = newtex;
	// Re-reads the size after the swap so later centering uses the new inset.
	GetCrosshairDimensions();
}
 
// main function: calculate positions from absolute touch values
public void Update() {
	
	// track touches
	foreach(Touch touch in Input.touches) {
		if(touchArea.Contains(touch.position)) {					// if touch is in touch area
			if(touch.phase == TouchPhase.Began) {					// if user starts new touch
				// fingerId indexes five-slot arrays, so a sixth simultaneous finger would throw
				// IndexOutOfRangeException.
				fingerStartPos[touch.fingerId] = touch.position;	// store touch start position
				fingerStartTime[touch.fingerId] = Time.time;	// store touch start time
			}
			else if(touch.phase == TouchPhase.Ended) {				// if user ends touch
				// A tap is a touch that ends within 15 pixels of its start (225 = 15 squared).
				var offset = fingerStartPos[touch.fingerId]-touch.position;
				
				if(Time.time - fingerStartTime[touch.fingerId]<0.7f
				&& offset.sqrMagnitude<225) {						// if there was no movement (allow 15 pixel)
					print("bang!");									// and time between began/ended < .7 sec
					// Converts the center-relative inset to screen pixels: with a 480x320 screen
					// and inset x -64, width 128, x = 64+240-64 = 240.
					WeaponController.StartCoroutine(				// then user wants to shoot
						WeaponController.Shoot(
							(new Vector2(crosshairWidth*.5f + 0.5f*Screen.width + crosshair.pixelInset.x,
							crosshairHeight*.5f + 0.5f*Screen.height + crosshair.pixelInset.y))
						)
					);
				}
			
				// Cleared so a later Ended without a Began in the area does not reuse old values.
				fingerStartTime[touch.fingerId] = 0;				// reset finger start time and position
				fingerStartPos[touch.fingerId] = Vector2.zero;
			}
			else if(touch.phase == TouchPhase.Canceled)				// if finger accidentally moves out of
				print("Touch canceled");							// screen: don't shoot
			else {													// touch still happening
				// Maps the touch area linearly onto the screen: the area's left edge gives
				// crosshair center -240, the right edge +240.
				var posX = (touch.position.x-touchArea.x)			// calculate new crosshair position relative
									*areaFactor.x-240-crosshairWidth*.5f;// to the value set by user touch
				crosshair.pixelInset = new Rect(posX, crosshair.pixelInset.y, crosshair.pixelInset.width, crosshair.pixelInset.height);// and also relative to set touch area limits
				var posY = (touch.position.y-touchArea.y)*areaFactor.y
							-160-crosshairHeight*.5f;
				crosshair.pixelInset = new Rect(crosshair.pixelInset.x, posY, crosshair.pixelInset.width, crosshair.pixelInset.height);
			}
		}
	}
}
public void Main () {}
}
