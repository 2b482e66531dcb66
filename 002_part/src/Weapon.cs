/*
 * Registers a weapon's animation clips on the weapon object and avatar-side clips on a shared
 * avatar, then starts a looping ready pose on both. Awake fills in the weapon object and name
 * defaults first, because Start builds the avatar clip names from weaponName. Start runs as a
 * coroutine, waits one second after registering clips, then launches PlayReady. Each clip is
 * optional and is added only when assigned.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Weapon : MonoBehaviour
{
	public GameObject avatar;

	public GameObject weaponGO;

	public string weaponName;

	public AnimationClip animSwitch;

	public AnimationClip animDrop;

	public AnimationClip animDeath;

	public AnimationClip animReady;

	public AnimationClip animFire;

	public AnimationClip animLoad;

	public AnimationClip animAvatarSwitch;

	public AnimationClip animAvatarDrop;

	public AnimationClip animAvatarDeath;

	public AnimationClip animAvatarReady;

	public AnimationClip animAvatarFire;

	public AnimationClip animAvatarLoad;

	public virtual void Awake()
	{
		if (!weaponGO)
		{
			weaponGO = base.gameObject;
		}
		// Only an exactly empty name is replaced, so an inspector-set name wins over the object
		// name.
		if (weaponName == string.Empty)
		{
			weaponName = base.gameObject.name;
		}
		if (!avatar)
		{
			MonoBehaviour.print("WARNING - THIS SHOULD NOT HAPPEN: Avatar unassigned!");
		}
	}

	public virtual IEnumerator Start()
	{
		// Ready clips are set to loop while switch, drop, death, fire and load play once.
		if ((bool)animSwitch)
		{
			weaponGO.animation.AddClip(animSwitch, "switch");
			weaponGO.animation["switch"].wrapMode = WrapMode.Once;
		}
		if ((bool)animDrop)
		{
			weaponGO.animation.AddClip(animDrop, "drop");
			weaponGO.animation["drop"].wrapMode = WrapMode.Once;
		}
		if ((bool)animDeath)
		{
			weaponGO.animation.AddClip(animDeath, "death");
			weaponGO.animation["death"].wrapMode = WrapMode.Once;
		}
		if ((bool)animReady)
		{
			weaponGO.animation.AddClip(animReady, "ready");
			weaponGO.animation["ready"].wrapMode = WrapMode.Loop;
		}
		if ((bool)animFire)
		{
			weaponGO.animation.AddClip(animFire, "fire");
			weaponGO.animation["fire"].wrapMode = WrapMode.Once;
		}
		if ((bool)animLoad)
		{
			weaponGO.animation.AddClip(animLoad, "load");
			weaponGO.animation["load"].wrapMode = WrapMode.Once;
		}
		if ((bool)animAvatarSwitch)
		{
			// Avatar clips carry the weapon name as a prefix, e.g. weaponName "Rifle" gives
			// "Rifleswitch", so several weapons can register on one avatar without clip names
			// clashing; this needs avatar assigned, which Awake only warns about.
			avatar.animation.AddClip(animAvatarSwitch, RuntimeServices.op_Addition(weaponName, "switch"));
			avatar.animation[RuntimeServices.op_Addition(weaponName, "switch")].wrapMode = WrapMode.Once;
		}
		if ((bool)animAvatarDrop)
		{
			avatar.animation.AddClip(animAvatarDrop, RuntimeServices.op_Addition(weaponName, "drop"));
			avatar.animation[RuntimeServices.op_Addition(weaponName, "drop")].wrapMode = WrapMode.Once;
		}
		if ((bool)animAvatarDeath)
		{
			avatar.animation.AddClip(animAvatarDeath, RuntimeServices.op_Addition(weaponName, "death"));
			avatar.animation[RuntimeServices.op_Addition(weaponName, "death")].wrapMode = WrapMode.Once;
		}
		if ((bool)animAvatarReady)
		{
			avatar.animation.AddClip(animAvatarReady, RuntimeServices.op_Addition(weaponName, "ready"));
			avatar.animation[RuntimeServices.op_Addition(weaponName, "ready")].wrapMode = WrapMode.Loop;
		}
		if ((bool)animAvatarFire)
		{
			avatar.animation.AddClip(animAvatarFire, RuntimeServices.op_Addition(weaponName, "fire"));
			avatar.animation[RuntimeServices.op_Addition(weaponName, "fire")].wrapMode = WrapMode.Once;
		}
		if ((bool)animAvatarLoad)
		{
			avatar.animation.AddClip(animAvatarLoad, RuntimeServices.op_Addition(weaponName, "load"));
			avatar.animation[RuntimeServices.op_Addition(weaponName, "load")].wrapMode = WrapMode.Once;
		}
		yield return new WaitForSeconds(1f);
		// The ready pose starts only after the one-second wait, not in the same frame as the clips
		// are added.
		StartCoroutine_Auto(PlayReady());
	}

	public virtual IEnumerator PlayReady()
	{
		// Stopping every avatar clip first keeps another weapon's avatar animation from blending
		// with this one's ready loop.
		avatar.animation.Stop();
		weaponGO.animation.Play("ready");
		avatar.animation.Play(RuntimeServices.op_Addition(weaponName, "ready"));
		// Nothing follows this wait, so it only delays the end of the coroutine.
		yield return new WaitForSeconds(2f);
	}
}
