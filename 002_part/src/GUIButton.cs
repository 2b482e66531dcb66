using UnityEngine;
using System.Collections;

// A touch button (MainMenuGUI's menu, the ads screen): a touch released inside its screen area
// (pixels, y from the bottom as touches) sends OnGUIButtonClicked(its name) to its target. It
// shows pressObj while held and upObj otherwise. Screens switch it with "activate" and
// "deactivate"; "disable" turns it off for good (Resume without a save).
[System.Serializable]
public class GUIButton : MonoBehaviour
{
	public GameObject target;
	public Rect area;
	public GameObject pressObj;
	public GameObject upObj;
	private bool live = true;
	private bool disabled;
	private bool pressed;

	// Shows the up look; buttonSwitch calls it again after swapping the looks.
	public void Awake()
	{
		pressObj.active = false;
		upObj.active = true;
	}

	// Only a touch that began on the button clicks it, so a button that a click brings up under the
	// finger does not take the same touch.
	public void Update()
	{
		if (!live || disabled || Input.touchCount == 0)
			return;
		Touch touch = Input.GetTouch(0);
		bool inside = area.Contains(touch.position);
		bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
		if (touch.phase == TouchPhase.Began)
			pressed = inside;
		pressObj.active = pressed && inside && !ended;
		upObj.active = !pressObj.active;
		if (pressed && inside && touch.phase == TouchPhase.Ended)
			target.SendMessage("OnGUIButtonClicked", gameObject.name);
		if (ended)
			pressed = false;
	}

	public void disable()
	{
		disabled = true;
	}

	public void deactivate()
	{
		live = false;
	}

	public void activate()
	{
		live = true;
	}
}
