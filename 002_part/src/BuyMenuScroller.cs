using UnityEngine;
using System.Collections;

[System.Serializable]
public class BuyMenuScroller : MonoBehaviour {
	public bool
		on,
		ready,
		busy,
		leftSide=true;
	
	public bool[]
		itemGrey = new bool[10];
	public GameObject[]
		itemGreyCovers = new GameObject[10];
	public string[]
		checkAgainstPP = new string[10],
		sendMessages = new string[10];
	
	public GameObject
		messageTarget;
	
	
	public int
		itemPxHeight = 49;
	
	public float
		itemHeight = 0.2f;
	public int
		itemCount = 10;
	public float
		firstItemPos = 0.5f,
		lastItemPos = 1.875f;
	public float[]
		itemPos = new float[0];
	
	public float
		targetVal = 0.5f,
		currentVal = 0.5f,
		smoothTime = 0.3f;
	float
		yVelocity = 0.0f;
	
	public Vector2[]
		fingerStartPos = new Vector2[6];
	public float
		scrollerStartPos;
	
	
	// Use this for initialization
	public void Start () {
		
		int i;
		
		itemPos = new float[itemCount];//reset this var on boot
		
		//auto setup item height from the first and last item positions
		itemHeight = (lastItemPos - firstItemPos) / (itemCount - 1);//auto setup item height
		itemPos[0] = firstItemPos;
		itemPos[itemCount - 1] = lastItemPos;
		
		//auto setup of the item positions in between
		for(i = 1; i < itemCount - 1; i++)
			itemPos[i] = itemPos[i - 1] + itemHeight;
		
		//greys out certain menu items if player prefs are not met
		for(i = 0; i < itemCount; i++) {
			// An empty key means the item is never greyed; otherwise the item unlocks only when
			// the PlayerPrefs key exists.
			if(checkAgainstPP[i] != "") {
				if(PlayerPrefs.HasKey(checkAgainstPP[i])) {
					if(itemGreyCovers[i] != null)
						Destroy(itemGreyCovers[i]);
					itemGrey[i] = false;
				} else
					itemGrey[i] = true;
			} else
				itemGrey[i] = false;
		}
		
		//reset fingerstartpos vars
		for(i = 0; i < fingerStartPos.Length; i++) {
			// -1 marks a finger with no tracked start inside the touch strip.
			fingerStartPos[i] = new Vector2(-1,-1);
		}
		
		// FindItemWithID waits on this flag so itemPos is filled before it is indexed.
		ready = true;//ready to accept inputs!
	}
	
	
	
	
	
	
	
	public void Activate() {
		on = true;
		busy = true;
	}
	
	public void DeActivate() {
		on = false;
		busy = false;
	}
	
	
	
	
	/// <summary>
	/// Starts the eased move from the current height so the scroller does not jump.
	/// </summary>
	public void SetNewTargetVal(float tval) {
		
		currentVal  = transform.position.y;
		
		targetVal = tval;
		
		busy = true;
		
	}
	
	public IEnumerator FindItemWithID(int tid) {
		
		while(!ready)//don't accept inputs until scroller has been setup first
			yield return null;
		
		int
			selectedItem = tid;
		
		SetNewTargetVal(itemPos[tid]);
		
		if(sendMessages[selectedItem] != "")	
			messageTarget.SendMessage(sendMessages[selectedItem]);
		
	}
	
	public void FindItem() {//finds the nearest item to center
		FindItem(0);
	}
	/// <summary>
	/// Offset shifts the probe by whole item heights before matching a slot. If no slot matches,
	/// item 0 is chosen.
	/// </summary>
	public void FindItem(int offset) {//finds the nearest item to center + movment offeset
		float
			pos = transform.position.y;
		
		if(offset != 0)
			pos = pos + (itemHeight * offset);
		
		int 
			selectedItem = 0;
		
		for(int i = 0; i < itemPos.Length; i++) {
			if(pos > (itemPos[i] - (itemHeight * 0.5f)) && pos < (itemPos[i] + (itemHeight * 0.5f))) {//Match this to the items center snap area
				selectedItem = i;//find the item we want to snap to
				break;
			}
		}
		
		// Walks upward past greyed items; item 0 must never be greyed or the index goes negative.
		while(itemGrey[selectedItem])//if item is greyed out then scroll upwards until we dont hit anything greyed out
			selectedItem--;
		
		SetNewTargetVal(itemPos[selectedItem]);
		
		if(sendMessages[selectedItem] != "")
			messageTarget.SendMessage(sendMessages[selectedItem]);
		
	}
	
	
	// Update is called once per frame
	public void Update () {
		if(on) {//only activate when scroller is on
			
			//Get all input of the current frame
			foreach(Touch touch in Input.touches) {
				// Only touches in a 90 px strip on the chosen side scroll the menu, in a layout
				// about 800 px wide.
				if(
						(leftSide && touch.position.x < 90) 
						|| (!leftSide && touch.position.x > 710) 
				) {
					if(touch.phase == TouchPhase.Began) {//Start of touch
						fingerStartPos[touch.fingerId] = touch.position;//the first start pos of the current finger
						scrollerStartPos = transform.position.y;
					} else if(touch.phase == TouchPhase.Moved && fingerStartPos[touch.fingerId].y != -1) {//Moving touch
						float
							newposition = scrollerStartPos + ((touch.position.y - fingerStartPos[touch.fingerId].y) / Screen.height);
						
						Vector3
							thisPos = transform.position;
						
						thisPos.y = newposition;
						
						transform.position = thisPos;
						
					} else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {//End of touch
						
						//perform tap actions
						Vector2
							fingerDist;
						
						fingerDist = touch.position - fingerStartPos[touch.fingerId];
						
						// sqrMagnitude under 25 means under 5 px of travel.
						if(fingerDist.sqrMagnitude < 25) {//5 px movement allowed for button tap
							if(touch.position.y >= 80 && touch.position.y <= 240) {
								FindItem();//clicked some buttons
							} else {
								if(touch.position.y < 80)
									FindItem(1);//go upwards
								else
									FindItem(-1);//go downwards
								// An arrow tap ends the touch like any other.
								fingerStartPos[touch.fingerId] = new Vector2(-1,-1);
								continue;
							}
						} else
							FindItem();
						
						fingerStartPos[touch.fingerId] = new Vector2(-1,-1);//reset value of touch start
						
					}
					
				} else {
					// A tracked finger leaving the strip snaps to the nearest item and stops being
					// tracked.
					if(fingerStartPos[touch.fingerId].y != -1) {
						FindItem();
						fingerStartPos[touch.fingerId] = new Vector2(-1,-1);
					}
					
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
			
			// Snaps exactly onto the target once within 0.001 (or already on it) so busy clears.
			if(
					(currentVal <= targetVal && (targetVal - currentVal) < 0.001f) 
					|| (currentVal > targetVal && (currentVal - targetVal) < 0.001f)
			) {
				currentVal = targetVal;
				busy = false;
			}
		}
		
	}
}
