/*
 * Speeds the parent's animations to 1.5 and steps skin quality from Bone4 to Bone2 to Bone1 at
 * two-second gaps. A GUI text names the current setting every frame.
 */
using System;
using UnityEngine;

[System.Serializable] public class TEMP_ShowBoneQuality : MonoBehaviour
{
	public GUIText gT;
	public SkinnedMeshRenderer SMR;
	public virtual System.Collections.IEnumerator Start ()
	{
		// SMR is assigned before the first yield, so it is set by the time Update first reads it.
		SMR = ((SkinnedMeshRenderer) this.gameObject.GetComponent(typeof(SkinnedMeshRenderer)));
		foreach (AnimationState state in transform.parent.animation)
		{
			state.speed = 1.5F;
		}
		yield return new WaitForSeconds(2.0F);
		SMR.quality = SkinQuality.Bone4;
		yield return new WaitForSeconds(2.0F);
		SMR.quality = SkinQuality.Bone2;
		yield return new WaitForSeconds(2.0F);
		SMR.quality = SkinQuality.Bone1;
	}

	public virtual void Update ()
	{
		// Any quality not matched below leaves the previous text in place.
		if (SMR.quality == SkinQuality.Auto) 
		{
			gT.text = "Quality: Auto";
		}
		else if (SMR.quality == SkinQuality.Bone1)
		{
			gT.text = "Quality: Bone1";
		}
		else if (SMR.quality == SkinQuality.Bone2)
		{
			gT.text = "Quality: Bone2";
		}
		else if (SMR.quality == SkinQuality.Bone4)
		{
			gT.text = "Quality: Bone4";
		}
	}
}
