/*
 * At Start, adds an AnimationEvent at throwTime seconds into the clip behind the targetClipName
 * state. The event calls throwFunctionName on this object when that moment plays.
 */
using System;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class PreloadAnimClipWithEvent : MonoBehaviour
{
	public string targetClipName;
	public float throwTime;
	public string throwFunctionName;
	public PreloadAnimClipWithEvent() {
		targetClipName = "idle";
		throwTime = ((float) 1.3F);
		throwFunctionName = "MyFunction";
	}

	public virtual void Start() {
		AnimationEvent animEvent;
		animEvent = new AnimationEvent();
		animEvent.time = throwTime;
		animEvent.functionName = throwFunctionName;
		// AddEvent changes the clip itself, so every instance of this component using the same
		// clip adds one more event.
		animation[targetClipName].clip.AddEvent(animEvent);
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
