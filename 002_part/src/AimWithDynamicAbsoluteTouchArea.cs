using UnityEngine;
 
/*
	This script enables aiming with absolute touch in a dynamically scaling touch area.
	The aiming/turning speed depends on the touch position within the touch area and can
	range from 0% (in the area's center) to 100% (at the area's borders). The touch area
	resizes whenever the user moves the crosshair outside its borders. This mode is good
	for games like flight simulators or 3rd person games where aiming and turning are combined.
*/
 
[System.Serializable]
public class AimWithDynamicAbsoluteTouchArea : MonoBehaviour {
/// <summary>
/// While false, Update ignores all touches and the crosshair stays where it is.
/// </summary>
public bool on = true;
public bool relative = true;						// if true, turn within a scaled touch area, if false, aim ignores the area
public GUITexture crosshair;						// crosshair texture
public GUITexture absoluteTouchArea;				// blue square (absolute mode) to show base aim area
public int crosshairWidth = 128;					// crosshair width in pixel
public int crosshairHeight = 128;					// crosshair height in pixel
public Vector2[] fingerStartPos = new Vector2[5];	// touch start positions of each finger
public float[] fingerStartTime = new float[5];		// touch start times of each finger
public int[] fingerTapCount = new int[5];			// tap counter for shooting via double tap
public int crosshairFinger;							// touch finger ID that controls the crosshair
public Vector2 borderPadding = new Vector2(5,5);	// virtual border padding for accurate shooting when crosshair is out of touch area
public float multiFactor = 1f;						// to fire with better accuracy from near-border-posititons, some exaggeration is added
public WeaponController WeaponController;			// reference to WeaponController
 
public Vector2 posFromCenter;						// aim position relative to crosshair origin (center)
public Rect touchArea = new Rect(295,5,180,120);	// base area in pixels where turning/aiming with movement of thumb is allowed
public Vector2 areaFactor = new Vector2(1,1);		// internal values
 
// initialize
public void Start() {
	// switch between relative/absolute aiming
	if(PlayerPrefs.HasKey("PrefsAimAbsolute")) {
		// The mere presence of the preference key selects absolute mode; its stored value is never
		// read.
		absoluteTouchArea.gameObject.active = true;
		relative = false;
	}
	else {
		absoluteTouchArea.gameObject.active = false;
		relative = true;
	}
	
	GetCrosshairDimensions();
	
	// initialize factors with touch area borders
	areaFactor.x = 480/touchArea.width;
	// With the default 180x120 area both factors are about 2.67, so 1 pixel of thumb moves the
	// crosshair about 2.67 pixels.
	areaFactor.y = 320/touchArea.height;
}
 
// enable or disable aiming
public void Enable() {
	on = true;
}
public void Disable() {
	on = false;
}
 
// center crosshair
public void Center() {
	// Setting x and y to minus half the size puts the crosshair's center on the screen center.
	crosshair.pixelInset = new Rect((0-crosshairWidth)*.5f, crosshair.pixelInset.y, crosshair.pixelInset.width, crosshair.pixelInset.height);
	crosshair.pixelInset = new Rect(crosshair.pixelInset.x, (0-crosshairHeight)*.5f, crosshair.pixelInset.width, crosshair.pixelInset.height);
}
 
// get crosshair size
public void GetCrosshairDimensions() {
	crosshairWidth = (int)crosshair.pixelInset.width;
	crosshairHeight = (int)crosshair.pixelInset.height;
}
 
// change crosshair texture
public void ChangeCrosshairTexture(Texture2D newtex) {
	crosshair.texture = newtex;
	GetCrosshairDimensions();
}
 
// main function: calculate positions from relative/absolute touch values
public void Update() {
	if(on) {
		if(relative) {
			// get all touches
			for(int i=0; i<Input.touchCount; ++i) {
				// record finger start positions (i.e. where finger did begin the touch)
				if(Input.touches[i].phase == TouchPhase.Began) {
					// fingerId indexes five-slot arrays; a sixth finger would throw.
					fingerStartPos[Input.touches[i].fingerId] = Input.touches[i].position;
					fingerStartTime[Input.touches[i].fingerId] = Time.time;
				}
			
				// calculate offset between finger start position and current position and see
				// if it's within tap radius; if so, initate shot
				else if(Input.touches[i].phase == TouchPhase.Ended) {
					var offset = fingerStartPos[Input.touches[i].fingerId]-Input.touches[i].position;
					// The 900 threshold allows 30 pixels of drift for a tap, wider than the 15 in
					// the single-area script.
					if(Time.time - fingerStartTime[Input.touches[i].fingerId]<0.7f
					&& offset.sqrMagnitude<900)
						WeaponController.StartCoroutine(WeaponController.Shoot(
							(new Vector2(crosshairWidth*.5f + 0.5f*Screen.width + crosshair.pixelInset.x,
							crosshairHeight*.5f + 0.5f*Screen.height + crosshair.pixelInset.y))
						));
					// Cleared so the next Ended needs a fresh Began to count as a tap.
					fingerStartTime[Input.touches[i].fingerId] = 0;
					fingerStartPos[Input.touches[i].fingerId] = Vector2.zero;
				}
			
				// if finger accidentally moves out of screen, ignore that movement
				else if(Input.touches[i].phase == TouchPhase.Canceled)
					print("Touch canceled");
				
				// if touch is still happening and user wants to turn, move crosshair
				else {
					// calculate match between screen size and touch area
					 var posX = crosshair.pixelInset.x 
					 						+ Input.touches[i].deltaPosition.x * multiFactor;
					// Relative mode: every moving finger, not only the crosshair finger, adds its
					// frame delta to the crosshair.
					crosshair.pixelInset = new Rect(posX, crosshair.pixelInset.y, crosshair.pixelInset.width, crosshair.pixelInset.height);
					 var posY = crosshair.pixelInset.y
					 						+ Input.touches[i].deltaPosition.y * multiFactor;
					crosshair.pixelInset = new Rect(crosshair.pixelInset.x, posY, crosshair.pixelInset.width, crosshair.pixelInset.height);
					
					// check border limits
					// screen right border
					if(crosshair.pixelInset.x > 240-borderPadding.x-crosshairWidth*.5f) {
						// Clamps the center to 240 minus padding, keeping it on a 480-wide screen;
						// x and y are each clamped once per frame.
						posX = 240-borderPadding.x-crosshairWidth*.5f;
						crosshair.pixelInset = new Rect(posX, crosshair.pixelInset.y, crosshair.pixelInset.width, crosshair.pixelInset.height);
					}
					
					// screen left border
					else if(crosshair.pixelInset.x < -240+borderPadding.x-crosshairWidth*.5f) {
						posX = -240+borderPadding.x-crosshairWidth*.5f;
						crosshair.pixelInset = new Rect(posX, crosshair.pixelInset.y, crosshair.pixelInset.width, crosshair.pixelInset.height);
					}
					
					// screen upper border
					if(crosshair.pixelInset.y > 160-borderPadding.y-crosshairHeight*.5f) {
						posY = 160-borderPadding.y-crosshairHeight*.5f;
						crosshair.pixelInset = new Rect(crosshair.pixelInset.x, posY, crosshair.pixelInset.width, crosshair.pixelInset.height);
					}
					
					// screen lower border
					else if(crosshair.pixelInset.y < -160+borderPadding.y-crosshairHeight*.5f) {
						posY = -160+borderPadding.y-crosshairHeight*.5f;
						crosshair.pixelInset = new Rect(crosshair.pixelInset.x, posY, crosshair.pixelInset.width, crosshair.pixelInset.height);
					}
					
					// compute relation of crosshair position to screen center and store in posFromCenter
					posFromCenter = new Vector2(crosshairWidth*.5f + crosshair.pixelInset.x,
											crosshairHeight*.5f + crosshair.pixelInset.y);
					
					// The last finger that moved becomes the crosshair finger, which the tap check
					// below uses.
					crosshairFinger = Input.touches[i].fingerId;
				}
			
				// new tap: shoot on repeated taps or on taps of a finger other than the crosshair finger
				if(Input.touches[i].tapCount>fingerTapCount[Input.touches[i].fingerId]) {
					// if user taps more than once, treat this as single firing
					// or if current touch is not the crosshair finger, shoot
					if(Input.touches[i].tapCount>1
					|| Input.touches[i].fingerId != crosshairFinger)
						WeaponController.StartCoroutine(WeaponController.Shoot(
							(new Vector2(crosshairWidth*.5f + 0.5f*Screen.width + crosshair.pixelInset.x,
							crosshairHeight*.5f + 0.5f*Screen.height + crosshair.pixelInset.y))
						));
				}
				// Stored after the check so each tap-count increase fires once, not every frame it
				// is held.
				fingerTapCount[Input.touches[i].fingerId] = Input.touches[i].tapCount;
			}
		}
		
		// if absolute touch is active, ignore crosshair finger factor and compute
		// new crosshair position with area that reacts to absolute touch coordinates
		else {
			// if no touch exists, reset all taps
			if(Input.touchCount<1) fingerTapCount = new int[5];
			
			// get all touches
			for(int i=0; i<Input.touchCount; ++i) {
			
				// record finger start positions (i.e. where finger did begin the touch)
				if(Input.touches[i].phase == TouchPhase.Began) {
					fingerStartPos[Input.touches[i].fingerId] = Input.touches[i].position;
					fingerStartTime[Input.touches[i].fingerId] = Time.time;
				}
			
				// calculate offset between finger start position and current position and see
				// if it's within tap radius; if so, initate shot
				else if(Input.touches[i].phase == TouchPhase.Ended) {
					var offset = fingerStartPos[Input.touches[i].fingerId]-Input.touches[i].position;
					if(Time.time - fingerStartTime[Input.touches[i].fingerId]<0.7f
					&& offset.sqrMagnitude<900)
						WeaponController.StartCoroutine(WeaponController.Shoot(
							(new Vector2(crosshairWidth*.5f + 0.5f*Screen.width + crosshair.pixelInset.x,
							crosshairHeight*.5f + 0.5f*Screen.height + crosshair.pixelInset.y))
						));
					fingerStartTime[Input.touches[i].fingerId] = 0;
					fingerStartPos[Input.touches[i].fingerId] = Vector2.zero;
				}
			
				// if finger accidentally moves out of screen, ignore that movement
				else if(Input.touches[i].phase == TouchPhase.Canceled)
					print("Touch canceled");
			
				// if user touches screen, check if touch is inside touch area boundaries
				// if so: calculate position within boundaries and compute
				// new crosshair position
				if(touchArea.Contains(Input.touches[i].position)) {
					// compute new horizontal crosshair position in correspondance to touch area
					var posX = (Input.touches[i].position.x-touchArea.x)
										*areaFactor.x-240-crosshairWidth*.5f;
					// Unlike relative mode there is no border clamp; touches inside touchArea map
					// onto the 480x320 range.
					crosshair.pixelInset = new Rect(posX, crosshair.pixelInset.y, crosshair.pixelInset.width, crosshair.pixelInset.height);
					// compute new vertical crosshair position in correspondance to touch area
					var posY = (Input.touches[i].position.y-touchArea.y)*areaFactor.y
								-160-crosshairHeight*.5f;
					crosshair.pixelInset = new Rect(crosshair.pixelInset.x, posY, crosshair.pixelInset.width, crosshair.pixelInset.height);
					
					// compute relation of crosshair position to screen center and store in posFromCenter
					posFromCenter = new Vector2(crosshairWidth*.5f + crosshair.pixelInset.x,
											crosshairHeight*.5f + crosshair.pixelInset.y);
				}
			
				// store tap count
				fingerTapCount[Input.touches[i].fingerId] = Input.touches[i].tapCount;
			}
		}
	}
}
public void Main () {}
}
