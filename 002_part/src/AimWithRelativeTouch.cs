using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class AimWithRelativeTouch : MonoBehaviour
{
    //=> True while the crosshair is active
    public bool on;

    //=> True if relative touch is on, False if Absolute touch is on
    public bool relative = true;

    //=> Crosshair object
    public GUITexture crosshair;

    //==> Dimensions of the crosshair texture
    public int crosshairWidth= 128;
    public int crosshairHeight = 128;
    
    //==> Start position of fingers
    public Vector2[] fingerStartPos = new Vector2[6];
    
    //==> Current position of fingers
    public Vector2[] fingerPos = new Vector2[6];
    
    //==> Time when the finger touched the device
    public float[] fingerStartTime = new float[6];
    
    //==> Number of taps at the same time. 1, 2, 3, etc...
    public int[] fingerTapCount = new int[6];

    //==> ID of the finger on the crosshair
    public int crosshairFinger;

    //==> is finger active
    public bool[]  fingerActive = new bool[6];
    
    //==> was finger active in the last frame
    public bool[]  fingerActiveLastFrame = new bool[6];
    
    //==> Boolean for checking if the finger started on the Weapon Swap Button
    public bool[] fingerStartedOnButton = new bool[6];
    
    //==> Padding from the border of the screen
    public Vector2 borderPadding = new Vector2(5,5);

    //==> Multiplication factor for sensitivity
    public float multiFactor = 3f;
    
    //==> Weapon Swap Rectangle
    public Rect weaponSwapButtonRect;

    //==> Used to access functions related to the current weapon
    public WeaponController WeaponController;
    
    //==> Position of the reticle on screen, measured from the center
    public Vector3 posFromCenter;
    
    //==> Factor of the player's turn speed
    public float cameraTurnFactor = 300 ;
    
	//==> The last time the player has shot
	public float lastShotTime;
	
	private float tempX; //temperory variable used in calculations
		
	/// <summary>
	/// Order matters: dimensions are read first because Center uses crosshairWidth and
	/// crosshairHeight to place the texture.
	/// </summary>
	public virtual void Start (){
		
		//==> Get width and height of the crosshair
		GetCrosshairDimensions();
		
		//== Initialize some values
		Initialize();
		
		//==> Put the crosshair texture at a specified place
		Center();
	}

	/// <summary>
	/// Reads the aiming style once. A PrefsAimAbsolute value of 0, or a missing key, which returns
	/// 0, selects relative aiming. Any other value selects absolute aiming.
	/// </summary>
	public virtual void Initialize (){
		
		Debug.Log("Changed Stuff Here");
		
		//==> Choose between absolute and relative touch, depending on the settings
		if(PlayerPrefs.GetInt("PrefsAimAbsolute")== 0){
		  Debug.Log("Style 1");
		  relative = true;
		}
		else{
		  Debug.Log("Style 2");
		  relative = false;
		}
	}
	
	
	
	//==> Turn the crosshair on.
	public virtual void Enable (){
		on = true;
		this.crosshair.gameObject.SetActiveRecursively(true);
	}
	
	//==> Turn the crosshair off.
	public virtual void Disable (){
		on = false;
		this.crosshair.gameObject.SetActiveRecursively(false);
	}
	
	//==> Center the crosshair
	public virtual void Center (){
		
		Rect inset = this.crosshair.pixelInset;
		// Puts the texture's centre on the screen centre. For a 128 px texture on an 800 px wide
		// screen: -64 + 400 = 336. Screen.width / 2 is integer division.
		inset.x = (0 - this.crosshairWidth) * 0.5f + Screen.width / 2;
		inset.y = (0 - this.crosshairHeight) * 0.5f + Screen.height / 2;
		this.crosshair.pixelInset = inset;
		
		// posFromCenter.x and .y both hold the horizontal offset from x = 400. With the centred
		// 336 inset this gives -64, the texture's left edge rather than its middle.
		posFromCenter.x = posFromCenter.y = crosshair.pixelInset.x - 400;
	    posFromCenter.z = crosshair.pixelInset.y;
	}
	
	//==> Get the crosshair's dimensions
	public virtual void GetCrosshairDimensions (){
		
		// pixelInset is a float rect, so the size is truncated to whole pixels.
		this.crosshairWidth = (int)this.crosshair.pixelInset.width;
		this.crosshairHeight = (int)this.crosshair.pixelInset.height;
	}
	
	//==> Change the crosshair's texture
	public virtual void ChangeCrosshairTexture (Texture2D newtex){
		this.crosshair.texture = newtex;
		// A new texture may come with a different inset, so the stored size is read again.
		this.GetCrosshairDimensions();
	}
	
	
	
	/// <summary>
	/// Runs each frame. While off, the crosshair is recentred every frame. While on, one of four
	/// branches runs, chosen by the DualTouch preference and by relative.
	/// </summary>
	public virtual void Update (){

		//==> Call mouseTest whenever in the editor
		if (Application.platform == RuntimePlatform.WindowsEditor){
		  // mouseTest runs only under the Windows editor. It runs before the touch branches, so in
		  // that case the mouse sets the inset first.
		  mouseTest(); 
		}
    
		//==> This is the default position when it is off
		if (!on){
          // While disabled, the crosshair is pinned to the centre, so enabling it always starts
          // from the centre.
          Center();
		}
		
		//==> Check if this script is on
		if (on){
			
		  print(PlayerPrefs.GetInt("DualTouch"));
			
		//==> Two fingers | Dual Touch
		  if(PlayerPrefs.GetInt("DualTouch")!= 0){
		    if(relative){  //==> Relative Aiming with dual touch
			  // Copy this frame's state into last frame's, then clear it. Touches seen below set
			  // fingers active again. A finger that stays cleared was lifted since the last frame.
			  for (int finger = 0; finger < fingerActive.Length; finger++){
				fingerActiveLastFrame[finger] = fingerActive[finger];
			    fingerActive[finger] = false;
			  }
					
			  foreach (Touch t in Input.touches){
				// Every finger on the screen is active; only a lone finger aims.
				fingerActive[t.fingerId] = true;
				fingerPos[t.fingerId] = t.position;
				//==> Get the number of fingers on the screen on the current frame
				if (Input.touchCount < 2){
						
				//==> Let the finger aim if it is the crosshair finger				
				  if (fingerActive[0])
					RELaiming(t);
				}
				// A finger that was not active last frame has just touched down. Its start time
				// and start position are recorded once, here.
				if (!fingerActiveLastFrame[t.fingerId]){
				  fingerStartPos[t.fingerId] = t.position;
				  fingerStartTime[t.fingerId] = Time.time;
						
				//==> Check if start position is around the weapon swap button		
				  if (weaponSwapButtonRect.Contains(new Vector2(t.position.x, 480-t.position.y)))
					fingerStartedOnButton[t.fingerId] = true;
				  else
					fingerStartedOnButton[t.fingerId] = false;
					
				}
				// A finger that started on the button triggers a reload once it is held past 0.5 s.
				if (fingerStartedOnButton[t.fingerId]){
					//==> Reload
				  if(!(Time.time- fingerStartTime[t.fingerId] <= 0.5f)){
				    WeaponController.StartCoroutine_Auto(WeaponController.Reload());
				    fingerStartedOnButton[t.fingerId] = false;
				  }
				}
			  }
					
			
				//==> Actions made when a finger has been released
			  for (int finger = 0; finger < fingerActive.Length; finger++){

					
				//==> Weapon Swapping
				if (!fingerActive[finger] && fingerActiveLastFrame[finger]){
				   // A release counts as a tap only if the finger was down for 0.5 s or less. A
				   // tap on the button swaps weapons, and a tap anywhere else fires.
				   if(!(Time.time - fingerStartTime[finger] > 0.5f)){
				     if (weaponSwapButtonRect.Contains(new Vector2(fingerPos[finger].x, 480-fingerPos[finger].y))){
				  	   if (WeaponController.activeWeapon != 3 && WeaponController.activeWeapon != 4 && WeaponController.activeWeapon != 5){
				    	  // Swap only if the secondary weapon has ammo, counting both reserve and
				    	  // clip. Otherwise reload.
				    	  if (WeaponController.ammoAmount[WeaponController.secondaryWeapon] + WeaponController.ammoClip[WeaponController.secondaryWeapon] > 0)
				    	    WeaponController.SwapWeapon();
				    	  else
				    	    WeaponController.StartCoroutine_Auto(WeaponController.Reload());
				       }
				     }
				     else{
				
				     //==> Fire-rate limit before shooting
				     
				     if(!(Time.time - WeaponController.lastShotTime <= WeaponController.shotDuration[WeaponController.activeWeapon]))
				        WeaponController.StartCoroutine_Auto(WeaponController.Shoot(new Vector2(crosshair.pixelInset.x + 0.5f * crosshairWidth, crosshair.pixelInset.y + 0.5f * crosshairHeight)));
				    }
				   }
				}
			  }
				
			}else{ //==> Absolute aiming with dual touch.
			  // Absolute mode tracks the button through touch phases. Began arms it, Ended swaps,
			  // and any other phase held past 0.7 s reloads.
			  foreach (Touch T in Input.touches){
				//==> Weapon Swapping
				if (weaponSwapButtonRect.Contains(new Vector2(T.position.x, 480-T.position.y))){
				  if (T.phase == TouchPhase.Began){
				    fingerStartTime[T.fingerId] = Time.time;
				    fingerStartedOnButton[T.fingerId] = true;
				  }else if(T.phase == TouchPhase.Ended){
				    if (fingerStartedOnButton[T.fingerId]){
					  if ( WeaponController.activeWeapon != 3 && WeaponController.activeWeapon != 4 ){
					    WeaponController.SwapWeapon();
					    fingerStartedOnButton[T.fingerId] = false;
					  }
				    }
				  }
				  else if(fingerStartedOnButton[T.fingerId] && !(Time.time- fingerStartTime[T.fingerId] <= 0.7f)){
				    //==> Reload when the button is held
					WeaponController.StartCoroutine_Auto(WeaponController.Reload());
					fingerStartedOnButton[T.fingerId] = false;
				  }
			    }

				//==> 2D Absolute Aiming
				else{
				  // The middle band, x from 100 to 700, aims directly. Touches at either edge band
				  // turn the view instead.
				  if (T.position.x > 100 && T.position.x < 700){
					ABSaiming(T);
				  }
				  //==> Turn left at the left edge of the screen
				  else if (T.position.x <= 100){
				    // Edge turning moves the offset by cameraTurnFactor px per second. At 300 and
				    // a 0.02 s frame, that is 6 px. The result is clamped to ±(400 -
				    // borderPadding.x), which is ±395 with a padding of 5.
				    tempX = posFromCenter.x - cameraTurnFactor * Time.deltaTime;
				    if (tempX < -400 + borderPadding.x) tempX = -400 + borderPadding.x;
				    posFromCenter.x = posFromCenter.y = tempX;
				  }
				  //==> Turn right at the right edge of the screen
				  else{
				    tempX = posFromCenter.x + cameraTurnFactor * Time.deltaTime;
				    if (tempX > 400 - borderPadding.x) tempX = 400 - borderPadding.x;
				    posFromCenter.x = posFromCenter.y = tempX;
				  }
				}

			  }
			}
		  }
		//==> One finger | Single Touch
		  else if(relative){  //==> Relative Aiming with single touch
			// Same last-frame bookkeeping as the dual-touch branch. Release detection further down
			// depends on this copy being made before any touches are read.
			for (int finger = 0; finger < fingerActive.Length; finger++){
			  fingerActiveLastFrame[finger] = fingerActive[finger];
			  fingerActive[finger] = false;
			}
			
			foreach (Touch t in Input.touches){
			  fingerActive[t.fingerId] = true;
			  fingerPos[t.fingerId] = t.position;
			  
			  if (!fingerActiveLastFrame[t.fingerId]){
				fingerStartPos[t.fingerId] = t.position;
				fingerPos[t.fingerId] = t.position;
				fingerStartTime[t.fingerId] = Time.time;
				
				//==> Check if start position is around the weapon swap button
				if (weaponSwapButtonRect.Contains(new Vector2(t.position.x, 480-t.position.y)))
				  fingerStartedOnButton[t.fingerId] = true;
				else
				  fingerStartedOnButton[t.fingerId] = false;
			  }
			  if (fingerStartedOnButton[t.fingerId]){
				//==> Reload
				if(!(Time.time- fingerStartTime[t.fingerId] <= 0.5f)){
				  WeaponController.StartCoroutine_Auto(WeaponController.Reload());
				  fingerStartedOnButton[t.fingerId] = false;
				}
			  }
			  //==> A second finger fires
			  else if (t.fingerId != crosshairFinger && Input.touchCount > 1){
				if(!(Time.time - WeaponController.lastShotTime <= WeaponController.shotDuration[WeaponController.activeWeapon]))
				  WeaponController.StartCoroutine_Auto(WeaponController.Shoot(new Vector2(crosshair.pixelInset.x + 0.5f * crosshairWidth, crosshair.pixelInset.y + 0.5f * crosshairHeight)));
			  }
			  
			  //==> Let the finger aim if it is the crosshair finger
			  if (t.fingerId == crosshairFinger)
				RELaiming(t);
			}
			
			//==> Weapon Swapping on a short tap
			for (int finger = 0; finger < fingerActive.Length; finger++){
			  // A short tap here means released within 0.4 s, a shorter window than the 0.5 s used
			  // for dual touch.
			  if (!fingerActive[finger] && fingerActiveLastFrame[finger] && !(Time.time - fingerStartTime[finger] >= 0.4f)
			      && weaponSwapButtonRect.Contains(new Vector2(fingerPos[finger].x, 480-fingerPos[finger].y))){
				if (WeaponController.activeWeapon != 3 && WeaponController.activeWeapon != 4 && WeaponController.activeWeapon != 5){
				  if (WeaponController.ammoAmount[WeaponController.secondaryWeapon] + WeaponController.ammoClip[WeaponController.secondaryWeapon] > 0)
				    WeaponController.SwapWeapon();
				  else
				    WeaponController.StartCoroutine_Auto(WeaponController.Reload());
				}
			  }
			}
		  }else{ //==> Absolute aiming with single touch.
			foreach (Touch T in Input.touches){
			  //==> Weapon Swapping
			  if (weaponSwapButtonRect.Contains(new Vector2(T.position.x, 480-T.position.y))){
				if (T.phase == TouchPhase.Began){
				  fingerStartTime[T.fingerId] = Time.time;
				  fingerStartedOnButton[T.fingerId] = true;
				}else if(T.phase == TouchPhase.Ended){
				  if (fingerStartedOnButton[T.fingerId]){
					if ( WeaponController.activeWeapon != 3 && WeaponController.activeWeapon != 4 ){
					  WeaponController.SwapWeapon();
					  fingerStartedOnButton[T.fingerId] = false;
					}
				  }
				}
				else if(fingerStartedOnButton[T.fingerId] && !(Time.time- fingerStartTime[T.fingerId] <= 0.7f)){
				  //==> Reload when the button is held
				  WeaponController.StartCoroutine_Auto(WeaponController.Reload());
				  fingerStartedOnButton[T.fingerId] = false;
				}
			  }

			  //==> 2D Absolute Aiming
			  else{
				if (T.position.x > 100 && T.position.x < 700){
				  ABSaiming(T);
				}
				//==> Turn left at the left edge of the screen
				else if (T.position.x <= 100){
				  tempX = posFromCenter.x - cameraTurnFactor * Time.deltaTime;
				  if (tempX < -400 + borderPadding.x) tempX = -400 + borderPadding.x;
				  posFromCenter.x = posFromCenter.y = tempX;
				}
				//==> Turn right at the right edge of the screen
				else{
				  tempX = posFromCenter.x + cameraTurnFactor * Time.deltaTime;
				  if (tempX > 400 - borderPadding.x) tempX = 400 - borderPadding.x;
				  posFromCenter.x = posFromCenter.y = tempX;
				}
			  }
			}
		  }
			
		}
	
	}
	
	
	
	//==> This is used when in the editor
	public virtual void mouseTest (){

		Rect inset = this.crosshair.pixelInset;
		// The mouse is treated as an absolute aim point and centred under the crosshair texture.
		inset.x = Input.mousePosition.x - crosshairWidth * 0.5f;
		inset.y = Input.mousePosition.y - crosshairHeight * 0.5f;
		
		//==> Prevent moving beyond screen border
		if (inset.x > 800 - borderPadding.x - crosshairWidth*0.5f){
		  inset.x = 800 - borderPadding.x - crosshairWidth*0.5f;
		}
		if (inset.x < 0 + borderPadding.x - crosshairWidth*0.5f){
		  inset.x = 0 + borderPadding.x - crosshairWidth*0.5f;
		}
		// Vertical clamp keeps the crosshair's centre between borderPadding.y and 480 -
		// borderPadding.y. With a 128 px texture and a padding of 5, inset.y stays in -59 to 411.
		if (inset.y > 480 - borderPadding.y - crosshairHeight*0.5f){
		  inset.y = 480 - borderPadding.y - crosshairHeight*0.5f;
		}
		if (inset.y < 0 + borderPadding.y - crosshairHeight*0.5f){
		  inset.y = 0 + borderPadding.y - crosshairHeight*0.5f;
		}
		this.crosshair.pixelInset = inset;
				
				
		posFromCenter.x = posFromCenter.y = crosshair.pixelInset.x - 400;
	    posFromCenter.z = crosshair.pixelInset.y;
	    
		//==> Swapping the weapon or firing  
		if(Input.GetMouseButtonDown(0)){
		  // Unlike the touch paths, this flip uses Screen.height instead of 480.
		  if(weaponSwapButtonRect.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y))){
		    if (WeaponController.activeWeapon != 3 && WeaponController.activeWeapon != 4 && WeaponController.activeWeapon != 5){
		      if (WeaponController.ammoAmount[WeaponController.secondaryWeapon] + WeaponController.ammoClip[WeaponController.secondaryWeapon] > 0)
		        WeaponController.SwapWeapon();
		      else
		        WeaponController.StartCoroutine_Auto(WeaponController.Reload());
		    }
		  }
		  else{
		    if(!(Time.time - WeaponController.lastShotTime <= WeaponController.shotDuration[WeaponController.activeWeapon]))
		      WeaponController.StartCoroutine_Auto(WeaponController.Shoot(new Vector2(crosshair.pixelInset.x + 0.5f * crosshairWidth, crosshair.pixelInset.y + 0.5f * crosshairHeight)));
		  }
		}

	}

	//==> Aiming on touchscreen with relative touch
	public virtual void RELaiming (Touch t){
	
		  Rect inset = this.crosshair.pixelInset;
		  // A relative drag scales finger movement by multiFactor. A 2 px drag with the default
		  // factor of 3 moves the crosshair 6 px.
		  inset.x = inset.x + t.deltaPosition.x*multiFactor;
		  inset.y = inset.y + t.deltaPosition.y*multiFactor;
		
    	  //==> Clamps the crosshair so that it won't move beyond
    	  //==> the borders of the devices' screen
		  if (inset.x > 800 - borderPadding.x - crosshairWidth*0.5f){
		    inset.x = 800 - borderPadding.x - crosshairWidth*0.5f;
		  }
		  else if (inset.x < 0 + borderPadding.x - crosshairWidth*0.5f){
		    inset.x = 0 + borderPadding.x - crosshairWidth*0.5f;
		  }
		
		  if (inset.y > 480 - borderPadding.y - crosshairHeight*0.5f){
		    inset.y = 480 - borderPadding.y - crosshairHeight*0.5f;
		  }
		  else if (inset.y < 0 + borderPadding.y - crosshairHeight*0.5f){
		    inset.y = 0 + borderPadding.y - crosshairHeight*0.5f;
		  }
		  this.crosshair.pixelInset = inset;
				
		  posFromCenter.x = posFromCenter.y = crosshair.pixelInset.x - 400;
	      posFromCenter.z = crosshair.pixelInset.y;
	      
          //==> With dual touch, aiming also fires
		  if(PlayerPrefs.GetInt("DualTouch")!=0){shoot();}
	}
	
	//==> Aiming on touchscreen with absolute touch
    public virtual void ABSaiming (Touch t){
    
    	Rect inset = this.crosshair.pixelInset;
    	inset.x = t.position.x - crosshairWidth * 0.5f;
		// The crosshair sits 50 px above the finger, so the finger does not cover it.
		inset.y = t.position.y + 50;
		this.crosshair.pixelInset = inset;
		// Only z is updated here. The horizontal offset in x and y is left unchanged by absolute
		// aiming.
		posFromCenter.z = crosshair.pixelInset.y;
            
        shoot();
    }

	//==> Rapid shooting
	public virtual void RapidFire (Vector2 t){
		WeaponController.StartCoroutine_Auto(WeaponController.Shoot(t));
	}

	public virtual void RapidFire (Vector3 t){
    	WeaponController.StartCoroutine_Auto(WeaponController.Shoot((Vector2)t));
    }

	//==> Automatic shooting
	//==> Fires only if an enemy is under the crosshair
	public virtual void AutoFire (Vector2 t){
	
		// Raycasts hit only layer 8.
		int AbovePlayer = (1 << 8);
		RaycastHit hit;
		
		// The ray starts 20 units in front of the camera at the aim point and runs up to 300
		// units. Its direction goes from the camera towards the far point at that same screen
		// position.
		if (Physics.Raycast(Camera.main.ScreenToWorldPoint(new Vector3 (t.x, t.y, 20)),
		                    Camera.main.ScreenToWorldPoint(new Vector3 (t.x, t.y, 300))- Camera.main.transform.position, out hit, 300, AbovePlayer)){
		 // The tag is checked on the hit object's parent, so enemy colliders need a parent tagged
		 // Enemy.
		 if(hit.transform.parent.CompareTag("Enemy")){
		   WeaponController.StartCoroutine_Auto(WeaponController.Shoot(t));
		 }
		  
		}
	}
	public virtual void AutoFire (Vector3 t){
	
		int AbovePlayer = (1 << 8);
		RaycastHit hit;
		
		if (Physics.Raycast(Camera.main.ScreenToWorldPoint(new Vector3 (t.x, t.y, 20)),
		                    Camera.main.ScreenToWorldPoint(new Vector3 (t.x, t.y, 300))- Camera.main.transform.position, out hit, 300, AbovePlayer)){
		 if(hit.transform.parent.
		 CompareTag("Enemy")){
		   WeaponController.StartCoroutine_Auto(WeaponController.Shoot((Vector2)t));
		 }
		  
		}
	}
	

	//==> This calls a certain shooting function depending on the situtation
	public virtual void shoot (){
		// Weapon 0 fires whenever shoot is called. Every other weapon fires only when an enemy is
		// under the crosshair centre.
		if(WeaponController.activeWeapon==0){
			RapidFire(new Vector2 
		    	     (crosshair.pixelInset.x + crosshairWidth*0.5f,
    			      crosshair.pixelInset.y + crosshairHeight*0.5f));
		}
		else{
			AutoFire(new Vector2 
    		     (crosshair.pixelInset.x + crosshairWidth*0.5f,
        	      crosshair.pixelInset.y + crosshairHeight*0.5f));

    	}

	}	
	public virtual void Main (){}
}
