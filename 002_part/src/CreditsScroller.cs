using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreditsScroller : MonoBehaviour {
	public bool
		on,
		busy;
	public MusicController
		MC;
	public Fader
		fader;
	public float
		targetVal = 0.5f,
		currentVal = 0.5f,
		smoothTime = 0.3f;
	float
		yVelocity = 0.0f;

	public Vector2[]
		fingerStartPos = new Vector2[6];
	public float[]
	    fingerStartTime = new float[6];
	public float[]
	    fingerYDeltaPos = new float[6];
	public float[]
	    lastDeltaTime = new float[6];
	public float
		deltaTimeDiff = 0.3f;
	public float
		scrollerStartPos;
	
	public float
		screenHeightFactor = 1;
	
	public WWW
		www;
	
	public Rect
		closeButtonRect = new Rect(413,270,67,50);
	
	
	public Vector2                                   
		creditRange = new Vector2(0,5.41f);
	
	
	Rect
		Facebook,
		Twitter,
		SoundTrack,
		SoundTrackBB1,
		BBNegativeTrailer,
		BuyBattleBears,
		BuyShirts;
	
	public Rect
		FBCredit,
		TWCredit,
		SDShop,
		BB1SoundTrack,
		BBTShop,
		BBStShop,
		SHRTShop;
	
	public GUITexture[]
		panel = new GUITexture[4];
	
	public AudioSource
		music,
		audioSource;
	
	
	Vector2
		inputPos;
	string
		hitButton;
	
	public void UpdateGUI() {
		// Shifts each rect by the scroll offset in 480 px screen units so buttons track the
		// scrolled content.
		Facebook = new Rect(FBCredit.x, (FBCredit.y - (480 * transform.position.y)), FBCredit.width, FBCredit.height);
		Twitter =  new Rect(TWCredit.x, (TWCredit.y - (480 * transform.position.y)), TWCredit.width, TWCredit.height);
		SoundTrack =  new Rect(SDShop.x, (SDShop.y - (480 * transform.position.y)), SDShop.width, SDShop.height);
		SoundTrackBB1 =  new Rect(BB1SoundTrack.x, (BB1SoundTrack.y - (480 * transform.position.y)), BB1SoundTrack.width, BB1SoundTrack.height);
		BBNegativeTrailer =  new Rect(BBTShop.x, (BBTShop.y - (480 * transform.position.y)), BBTShop.width, BBTShop.height);
		BuyBattleBears =  new Rect(BBStShop.x, (BBStShop.y - (480 * transform.position.y)), BBStShop.width, BBStShop.height);
		BuyShirts =  new Rect(SHRTShop.x, SHRTShop.y - (480 * transform.position.y), SHRTShop.width, SHRTShop.height);
	}
	
	public IEnumerator Start() {
		
		// Overrides the inspector value of the scroll limit every start.
		creditRange.y = 7.15f;
		
		// A nonzero Shop pref swaps the four panels to store textures, puts the store manager's status
		// on the page and picks music track 1.
		if(PlayerPrefs.GetInt("Shop") != 0)
		{
			for(int i = 0; i < 4; i++) {
				panel[i].texture = (Texture)Resources.Load("Store/Store_" + (i + 1), typeof(Texture));
			}
			GameObject.Find("StoreManager(Clone)").SendMessage("SetStatusTextCredits");
			MC.StartCoroutine(MC.StartMusic(1));
		}
		else
			MC.StartCoroutine(MC.StartMusic(0));
		
		yield return fader.StartCoroutine(fader.FadeIn());
		
		on = true;
	}
	
	public void buttonCheck()
	{
	}
	
	
	// Update is called once per frame
	public void Update () {
		
		if(on) {//only activate when menu is supposed to be on
			
			// While a finger is down the eased move stops; once released, an out-of-range scroller
			// eases back into creditRange.
			if(Input.touchCount > 0)
				busy = false;
			else if(!busy) {
				if(transform.position.y > creditRange.y) {
					currentVal  = transform.position.y;
					targetVal = creditRange.y;
					busy = true;
				} else if(transform.position.y < creditRange.x) {
					currentVal  = transform.position.y;
					targetVal = creditRange.x;
					busy = true;
				}
			}
			
			//Get all input of the current frame
			foreach(Touch touch in Input.touches) {
				// Converts the touch to content space: y flipped from a 480 px screen and offset
				// by the scroll, matching the rects' coordinates.
				inputPos = new Vector2(touch.position.x,(480 - touch.position.y) + (transform.position.y * 480));
				
				if(touch.phase == TouchPhase.Began) {//Start of touch
					fingerStartPos[touch.fingerId] = touch.position;//the first start pos of the current finger
					fingerStartTime[touch.fingerId] = Time.time;
					lastDeltaTime[touch.fingerId] = fingerStartTime[touch.fingerId];
					fingerYDeltaPos[touch.fingerId] = touch.position.y;//a tap without a move does not flick
					scrollerStartPos = transform.position.y;
				} else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {//Moving touch
					
					if(!closeButtonRect.Contains(touch.position)) {//don't scroll if the touch is on the close button
						
						// Unlike the buy menu, the drag is in pixels times screenHeightFactor, not
						// divided by screen height.
						float
							newposition = (scrollerStartPos + (((touch.position.y - fingerStartPos[touch.fingerId].y) * screenHeightFactor)));
						
						Vector3
							thisPos = transform.position;
						
						thisPos.y = newposition;
						
						transform.position = thisPos;
						
						//limit movement
						if(transform.position.y > creditRange.y) {
							float	
								yPos;
							yPos = creditRange.y;
							
							Vector3
								thisPosition = transform.position;
							
							thisPosition.y = yPos;
							
							transform.position = thisPosition;
						} else if(transform.position.y < creditRange.x) {
							float	
								yPos;
							yPos = creditRange.x;
							
							Vector3
								thisPosition = transform.position;
							
							thisPosition.y = yPos;
							
							transform.position = thisPosition;
						} 
						
						// Last moved height, used to measure the flick distance on release.
						fingerYDeltaPos[touch.fingerId] = touch.position.y;
						lastDeltaTime[touch.fingerId] = Time.time;
					}
					
				} else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {//End of touch
					
					//perform actions
					float
						DeltaX,
					    DeltaY;
					
					// Positive when the finger moved down; a tap is a touch that moved under 5 px
					// either way.
					DeltaX = fingerStartPos[touch.fingerId].y - touch.position.y;//vertical go to web address for credit buttons
					DeltaY = fingerYDeltaPos[touch.fingerId] - touch.position.y;//vertical scroll menu
					
					if(PlayerPrefs.GetInt("Shop") == 0) {//credit menu buttons
						if(Mathf.Abs(DeltaX) < 5f) {//If movement is smaller than 5 px eg. button press instead of swipe
							if(FBCredit.Contains(inputPos)) {
								Application.OpenURL("http://www.facebook.com/examplegame");
							} else if(TWCredit.Contains(inputPos)) {
								Application.OpenURL("http://www.twitter.com/examplegame");
							}
						}
					} else {
						if(Mathf.Abs(DeltaX) < 5f) {//If movement is smaller than 5 px eg. button press instead of swipe
							
							if(BBTShop.Contains(inputPos)){
								GameObject.Find("StoreManager(Clone)").SendMessage("OnGUIButtonClicked");
							} else if(SHRTShop.Contains(inputPos))				
								Application.OpenURL("http://store.example/store");
							else if(SDShop.Contains(inputPos))
								Application.OpenURL("http://music.example/soundtrack2");
							else if(BB1SoundTrack.Contains(inputPos))
								Application.OpenURL("http://music.example/soundtrack1");
								
						}
					}
					
					// A close tap must land on the button, last under 1.5 s and barely move.
					if(closeButtonRect.Contains(touch.position) && (Time.time - fingerStartTime[touch.fingerId] < 1.5f && Mathf.Abs(DeltaX) < 5f)) {//if we touched and held on the we close button we close the menu
						StartCoroutine(BackToMainMenu());
					} else if(Mathf.Abs(DeltaY) > 5f) {//Only accept movement larger than 5 px for flick scroll
						currentVal  = transform.position.y;
						
						// Flick travel is five times the last segment's movement, clamped to
						// creditRange.
						targetVal = currentVal + (-(DeltaY) * 5 * screenHeightFactor);
						
						if(targetVal > creditRange.y)
							targetVal = creditRange.y;
						else if(targetVal < creditRange.x)
							targetVal = creditRange.x;
						
						busy = true;
					}
					
					// Start values are reset so a released finger leaves no stale data.
					fingerStartPos[touch.fingerId] = new Vector2(-1,-1);//reset value of touch start
					fingerStartTime[touch.fingerId] = -1;
					
				}
				
			}
			
		}
		
		if(busy) {//move the scroller towards targetval smoothly if scroller is busy
			
			currentVal = (float) Mathf.SmoothDamp(currentVal,targetVal, ref yVelocity, smoothTime);
			
			float
				newpos = currentVal;
			
			Vector3
				thisPos = transform.position;
			
			thisPos.y = (float) newpos;
			
			transform.position = thisPos;
			
			if(
					(currentVal < targetVal && (targetVal - currentVal) < 0.001f) 
					|| (currentVal > targetVal && (currentVal - targetVal) < 0.001f)
			) {
				currentVal = targetVal;
				busy = false;
			}
		}
		
		
		
		//test by mouse and button input (not once input is off, as during the return)
		if(on && closeButtonRect.Contains(Input.mousePosition)) {
			if(Input.GetMouseButtonDown(0)) {
				StartCoroutine( BackToMainMenu() );
			}
		}
		
	}
	
	public IEnumerator OpenWebSite(string site) {
		www = new WWW(site);
		yield return www;
	}
	
	public IEnumerator BackToMainMenu() {
		audioSource.Play();
		// Turning input off first stops further touches from restarting the return during the
		// fade.
		on = false;
		audioSource.Play();
		MC.StartCoroutine(MC.FadeOutMusic(1.0f));
		
		yield return fader.StartCoroutine(fader.FadeOut());
		
		Application.LoadLevel("MainMenu");
	}
}
