/*
 * Waits sec seconds, then writes playVideo| followed by the video name to the PlayerPrefs key
 * sb_command. It then removes this component. An empty or null video skips the write but still
 * removes the component.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class PlayVideoInSec : MonoBehaviour
{
	public float sec;
	public string video;
	public PlayVideoInSec() {
		sec = ((float) 2.0F);
		video = string.Empty;
	}

	public virtual IEnumerator Start() {
		yield return new WaitForSeconds(sec);
		if (!(string.IsNullOrEmpty(video))) {
			PlayerPrefs.SetString("sb_command", RuntimeServices.op_Addition("playVideo|", video));
		}
		Destroy(this);
	}

	public virtual void Update() {
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
