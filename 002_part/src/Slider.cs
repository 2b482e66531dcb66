/*
 * Turns a GUITexture into a horizontal slider knob. StartChange records where a drag began.
 * Change(Vector2) moves the knob by the drag distance, clamped to minPos..maxPos, and maps its
 * position to a currentValue of 0..100. Done then sends the message and saves to the saveHere key.
 * A binary slider instead snaps to one end and stores on or off by the presence of the key. Start
 * restores the saved state through Change(float). activeAreaRect is refreshed from the knob's
 * inset after each move.
 */
using System;
using System.Collections;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class Slider : MonoBehaviour
{
	public string buttonName;
	public string saveHere;
	public string message;
	public GameObject messageTarget;
	public bool sendMessageConstantlyWhenChanged;
	public bool isBinary;
	public bool invertBinary;
	public GUITexture img;
	public Texture2D imgDown;
	public Texture2D imgUp;
	public Rect activeAreaRect;
	public int minPos;
	public int maxPos;
	public int currentValue;
	private Vector2 touchStartPos;
	private int sliderStartPos;
	public bool pressed;
	public bool inProgress;
	public Slider() {
		sendMessageConstantlyWhenChanged = true;
	}

	public virtual void Awake() {
		if (!(((bool)messageTarget))) {
			messageTarget = gameObject;
		}
		activeAreaRect.width = img.pixelInset.width;
		activeAreaRect.height = img.pixelInset.height;
		activeAreaRect.x = img.pixelInset.x;
		// The expression reduces to pixelInset.y. For an inset with y 40 and height 30: 0 - 30 +
		// 40 + 30 = 40.
		activeAreaRect.y = ((((0 - activeAreaRect.height) + img.pixelInset.y) + img.pixelInset.height));
	}

	public virtual void Start() {
		if ((saveHere != string.Empty)) {
			if (!(isBinary)) {
				// A binary slider stores no number, only whether the key exists. Without
				// invertBinary, a present key puts the knob at 0 and a missing key at 100,
				// matching what Done writes.
				if (PlayerPrefs.HasKey(saveHere)) {
					Change(((float) PlayerPrefs.GetInt(saveHere)));
				}
			} else {
				if (PlayerPrefs.HasKey(saveHere)) {
					if (invertBinary) {
						Change(((float) 100));
					} else {
						Change(((float) 0));
					}
				} else {
					if (invertBinary) {
						Change(((float) 0));
					} else {
						Change(((float) 100));
					}
				}
			}
		}
		activeAreaRect.width = img.pixelInset.width;
		activeAreaRect.height = img.pixelInset.height;
		activeAreaRect.x = img.pixelInset.x;
		activeAreaRect.y = ((((0 - activeAreaRect.height) + img.pixelInset.y) + img.pixelInset.height));
	}

	public virtual void StartChange(Vector2 touch) {
		inProgress = true;
		touchStartPos = touch;
		sliderStartPos = ((int)img.pixelInset.x);
		if (((bool)imgDown)) {
			img.texture = imgDown;
		}
	}

	public virtual void Change(Vector2 touch) {
		Rect inset;
		float newX;
		// For example, with minPos 10, maxPos 110, a drag starting at x 60 and the finger moving
		// 70 to the right, newX is 130. It is clamped to 110 below, giving a currentValue of 100.
		newX = ((float)(sliderStartPos + (touch.x - touchStartPos.x)));
		inset = img.pixelInset;
		inset.x = newX;
		img.pixelInset = inset;
		if ((img.pixelInset.x < minPos)) {
			inset = img.pixelInset;
			inset.x = minPos;
			img.pixelInset = inset;
		}
		if ((img.pixelInset.x > maxPos)) {
			inset = img.pixelInset;
			inset.x = maxPos;
			img.pixelInset = inset;
		}
		currentValue = ((int)(100 * ((img.pixelInset.x - minPos) / (maxPos - minPos))));
		// When sendMessageConstantlyWhenChanged is false, saving and messaging wait for Done.
		if (((saveHere != string.Empty) && sendMessageConstantlyWhenChanged)) {
			PlayerPrefs.SetInt(saveHere, currentValue);
		}
		if (((message != string.Empty) && sendMessageConstantlyWhenChanged)) {
			messageTarget.SendMessage(message);
		}
		activeAreaRect.width = img.pixelInset.width;
		activeAreaRect.height = img.pixelInset.height;
		activeAreaRect.x = img.pixelInset.x;
		activeAreaRect.y = ((((0 - activeAreaRect.height) + img.pixelInset.y) + img.pixelInset.height));
	}

	/// <summary>
	/// Unlike the drag overload, this one neither clamps nor sends, and it leaves activeAreaRect
	/// alone. Start refreshes the rect after calling it.
	/// </summary>
	public virtual void Change(float val) {
		Rect inset;
		float newX;
		// Reverse mapping: val 50 with min 10 and max 110 gives x 60. currentValue follows, so a
		// tap without a drag saves the value shown.
		currentValue = ((int)val);
		newX = (minPos + (((maxPos - minPos) * ((float) 0.01F)) * val));
		inset = img.pixelInset;
		inset.x = newX;
		img.pixelInset = inset;
		Debug.Log(((object)minPos));
	}

	public virtual IEnumerator Done() {
		Rect inset;
		// While the 0.1 second wait below runs, pressed stays true, so a second call does nothing.
		if (!(pressed)) {
			pressed = true;
			print("slider " + buttonName + " done! new value: " + currentValue + "!");
			if (!(isBinary)) {
				if ((message != string.Empty)) {
					messageTarget.SendMessage(message);
				}
				if ((saveHere != string.Empty)) {
					PlayerPrefs.SetInt(saveHere, currentValue);
				}
			} else {
				// Below 50 counts as the left end. Without invertBinary this sends true and saves
				// 1. The knob then snaps, but currentValue keeps its raw drag value, such as 30.
				if ((currentValue < 50)) {
					if ((message != string.Empty)) {
						if (invertBinary) {
							messageTarget.SendMessage(message, ((object)false));
						} else {
							messageTarget.SendMessage(message, ((object)true));
						}
					}
					if ((saveHere != string.Empty)) {
						if (invertBinary) {
							PlayerPrefs.DeleteKey(saveHere);
						} else {
							PlayerPrefs.SetInt(saveHere, 1);
						}
					}
					inset = img.pixelInset;
					inset.x = minPos;
					img.pixelInset = inset;
				} else {
					if ((message != string.Empty)) {
						if (invertBinary) {
							messageTarget.SendMessage(message, ((object)true));
						} else {
							messageTarget.SendMessage(message, ((object)false));
						}
					}
					if ((saveHere != string.Empty)) {
						if (invertBinary) {
							PlayerPrefs.SetInt(saveHere, 1);
						} else {
							PlayerPrefs.DeleteKey(saveHere);
						}
					}
					inset = img.pixelInset;
					inset.x = maxPos;
					img.pixelInset = inset;
				}
			}
			// The touch rect follows the knob wherever it snapped.
			activeAreaRect.x = img.pixelInset.x;
			if (((bool)imgUp)) {
				img.texture = imgUp;
			}
			// inProgress clears only after this wait ends, not when the knob is released.
			yield return StartCoroutine(Wait.WaitForSecRealtime(((float) 0.1F)));
			pressed = false;
			inProgress = false;
		}
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
