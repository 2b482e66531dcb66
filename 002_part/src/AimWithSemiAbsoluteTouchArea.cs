using UnityEngine;
 
/*
	This script enables aiming with absolute touch within a specified touch area. After the user made his turn, the crosshair remains at
	its position and keeps shooting. This mode is good for games like the Time Crisis(tm) series, where a turn to a specific direction is
	only made in short intervals.
*/
 
[System.Serializable]
public class AimWithSemiAbsoluteTouchArea : MonoBehaviour {
public bool on = true;
public bool relative = true;						// if true, turn within a scaled touch area, if false, aim ignores the area
public GUITexture crosshair;						// crosshair texture
public int crosshairWidth = 128;					// crosshair width in pixel
public int crosshairHeight = 128;					// crosshair height in pixel
/// <summary>
/// Six slots, so fingerIds 0 to 5 are allowed; a higher id would throw.
/// </summary>
public Vector2[] fingerStartPos = new Vector2[6];	// start positions of each touch
public Vector2[] fingerPos = new Vector2[6];		// current position of each touch
public float[] fingerStartTime = new float[6];		// touch start times of each finger
public int[] fingerTapCount = new int[6];			// tap counter for shooting via double tap
public int crosshairFinger;							// touch finger ID that controls the crosshair
/// <summary>
/// The two flag arrays are compared across frames to find fingers that started or lifted this
/// frame.
/// </summary>
public bool[] fingerActiveLastFrame = new bool[6];
public bool[] fingerActive = new bool[6];
public Vector2 borderPadding = new Vector2(5,5);	// virtual border padding for accurate shooting when crosshair is out of touch area
public float multiFactor = 1f;						// to fire with better accuracy from near-border-positions, some exaggeration is added
public Rect weaponSwapButtonRect;					// rectangle area for first touches to swap weapons
public WeaponController WeaponController;			// reference to WeaponController
 
public Vector2 posFromCenter;						// aim position relative to crosshair origin (center)
public float cameraTurnFactor = 300;				// scroll speed (pix/sec) for camera movement
public float lastShotTime;							// last time player shot
 
// initialize
public void Start() {
	GetCrosshairDimensions();
	Initialize();
}
 
// initialize
public void Initialize() {
	// switch between relative/absolute aiming
	if(PlayerPrefs.HasKey("PrefsAimAbsolute")) relative = false;
	else relative = true;
}
 
// enable or disable aiming
public void Enable() {
	on = true;
	// Toggles the crosshair object with its children so it also disappears from the screen.
	crosshair.gameObject.SetActiveRecursively(true);
}
public void Disable() {
	on = false;
	crosshair.gameObject.SetActiveRecursively(false);
}
 
// center crosshair
public void Center() {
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
		// if relative aiming is active
		if(relative) {
			// weapon has semi-auto fire mode:
			// if there's more than one touch, shoot whenever the active weapon's shot duration has passed
			if(Input.touchCount>1
			&& Time.time - WeaponController.lastShotTime > WeaponController.shotDuration[WeaponController.activeWeapon])
				WeaponController.StartCoroutine(WeaponController.Shoot(
					(new Vector2(crosshairWidth*.5f + 0.5f*Screen.width + crosshair.pixelInset.x,
					crosshairHeight*.5f + 0.5f*Screen.height + crosshair.pixelInset.y))
				));
			
			// track touches:
			// 1. store finger activities from last frame, reset current frame
			for(int i=0; i<fingerActive.Length; ++i) {
				// The copy must come before the touch loop, which refills fingerActive for this
				// frame.
				fingerActiveLastFrame[i] = fingerActive[i];
				fingerActive[i] = false;
			}
			
			// 2. evaluate current touches;
			// initialize fingers that are new this frame
			foreach(Touch t in Input.touches) {
			
				// make finger stored in array as "is currently active"
				fingerActive[t.fingerId] = true;
				// The last position is kept so the lift test can use it after the touch is gone.
				fingerPos[t.fingerId] = t.position;
				
				// touch is new: note start values
				if(!fingerActiveLastFrame[t.fingerId]) {
					// new finger actively touching
					fingerStartPos[t.fingerId] = t.position;
					// Stored as float, so the 0.7 s tap test is exact here.
					fingerStartTime[t.fingerId] = Time.time;
					
					// if there's only one finger, decide that's the crosshair
					if(Input.touchCount==1)
						crosshairFinger = t.fingerId;
				}
				
				// mobile device uses touch for aiming: if this is the crosshair finger,
				// distribute touch translation movements to crosshair
				if(t.fingerId == crosshairFinger) {
					// calculate match between screen size and touch area
					 var posX = crosshair.pixelInset.x + t.deltaPosition.x * multiFactor;
					crosshair.pixelInset = new Rect(posX, crosshair.pixelInset.y, crosshair.pixelInset.width, crosshair.pixelInset.height);
					 var posY = crosshair.pixelInset.y + t.deltaPosition.y * multiFactor;
					crosshair.pixelInset = new Rect(crosshair.pixelInset.x, posY, crosshair.pixelInset.width, crosshair.pixelInset.height);
					
					// check border limits
					// screen right border
					if(crosshair.pixelInset.x > 240-borderPadding.x-crosshairWidth*.5f) {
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
					
					// compute aim position, i.e. consider crosshair dimensions
					// store w/h crosshair center-crosshair border as distance
					// to use that for shooting offset
					posFromCenter = new Vector2(crosshairWidth*.5f + crosshair.pixelInset.x,
												crosshairHeight*.5f + crosshair.pixelInset.y);
				}
			}
			
			// if crosshair finger is gone, track new one
			if(!fingerActive[crosshairFinger]) {
				for(var k=fingerActive.Length-1; k>=0; --k)
					if(fingerActive[k])
						crosshairFinger = k;
			}
			
			// shoot when finger lifted up
			for(int i=0; i<fingerActive.Length; ++i)
				if(!fingerActive[i]
				&& fingerActiveLastFrame[i]
				&& Time.time - fingerStartTime[i] < 0.7f) {
					
					// if finger up was sufficiently close to touch begin position, record tap as shot
					// and if tap is on weapon swap area, change weapon, otherwise fire
					 var offset = fingerStartPos[i]-fingerPos[i];
					// Taps may drift up to 35 pixels (1225 = 35 squared) and must end within 0.7
					// s.
					if(offset.sqrMagnitude < 1225) {
						// The swap area takes priority, so a tap there never fires.
						if(weaponSwapButtonRect.Contains(fingerPos[i]))
							WeaponController.SwapWeapon();
						else if(Time.time - WeaponController.lastShotTime
						> WeaponController.shotDuration[WeaponController.activeWeapon])
							WeaponController.StartCoroutine(WeaponController.Shoot(
								(new Vector2(crosshairWidth*.5f + 0.5f*Screen.width + crosshair.pixelInset.x,
								crosshairHeight*.5f + 0.5f*Screen.height + crosshair.pixelInset.y))
							));
					}
				}
		}
		// absolute aiming is active:
		else {
			// if absolute touch is active, ignore crosshair finger factor and compute
			// new crosshair position with area that reacts to absolute touch coordinates
			
			// get all touches
			for(int i=0; i<Input.touchCount; ++i) {
				// if user touches on weapon swap area, swap weapon
				if(weaponSwapButtonRect.Contains(Input.touches[i].position)) {
					// Swap only on Ended, so one held touch swaps once instead of every frame.
					if(Input.touches[i].phase == TouchPhase.Ended)
						WeaponController.SwapWeapon();
				}
				else {
					// touches between the screen border zones shoot at the touch position
					// and move the crosshair there
					if(Input.touches[i].position.x > 50
					&& Input.touches[i].position.x < 450) {
						// Fires every frame while a touch stays in the middle band, 50 pixels
						// above the finger so it is not hidden.
						WeaponController.StartCoroutine(WeaponController.Shoot(Input.touches[i].position
							+ new Vector2(0,50)));
						
						// compute new horizontal crosshair position in correspondance to touch area
						var posX = Input.touches[i].position.x-240-crosshairWidth*.5f;
						crosshair.pixelInset = new Rect(posX, crosshair.pixelInset.y, crosshair.pixelInset.width, crosshair.pixelInset.height);
						// compute new vertical crosshair position in correspondance to touch area
						var posY = Input.touches[i].position.y-160-crosshairHeight*.5f+50;
						crosshair.pixelInset = new Rect(crosshair.pixelInset.x, posY, crosshair.pixelInset.width, crosshair.pixelInset.height);
						
						// compute relation of crosshair position to screen center and store in posFromCenter
						posFromCenter = new Vector2(crosshairWidth*.5f + crosshair.pixelInset.x,
													crosshairHeight*.5f + crosshair.pixelInset.y);
					}
					// touches in the screen border zones pan the camera
					else {
						// 1. check for left border
						if(Input.touches[i].position.x < 100) {
							// compute new crosshair position
							float newpos = posFromCenter.x-cameraTurnFactor*Time.deltaTime;
							
							// test if new position meets left crosshair border
							if(newpos < -240+borderPadding.x)
								newpos = -240+borderPadding.x;
								
							// Left pan covers x below 100 only, and only x of 50 or less reaches
							// here, so the left zone is 50 wide; only posFromCenter moves, not the
							// crosshair inset.
							posFromCenter.x = newpos;
						}
						// 2. check for right border
						else {
							// compute new crosshair position
							float newpos = posFromCenter.x+cameraTurnFactor*Time.deltaTime;
							
							// test if new position meets right crosshair border
							if(newpos > 240-borderPadding.x)
								newpos = 240-borderPadding.x;
							
							// Any touch at x 450 or more lands here, so the right zone is
							// everything past 450.
							posFromCenter.x = newpos;
						}
					}
				}
			}
		}
	}
}
public void Main () {}
}
