/*
 * In Awake, points the target Slider's messageTarget at the first object tagged tagStr. When no
 * such object exists, it clears both messageTarget and message, so the slider's message != empty
 * checks send nothing. It then removes itself.
 */
using System;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class PreloadTargetWithGameObjectWithTag : MonoBehaviour
{
	public Slider target;
	public string tagStr;
	public PreloadTargetWithGameObjectWithTag() {
	}

	public virtual void Awake() {
		GameObject gO;
		gO = GameObject.FindWithTag(tagStr);
		if (((bool)gO)) {
			target.messageTarget = GameObject.FindWithTag(tagStr);
		} else {
			target.messageTarget = null;
			target.message = string.Empty;
		}
		Destroy(this);
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
