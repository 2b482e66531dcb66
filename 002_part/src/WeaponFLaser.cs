using System.Collections;
using System;
using UnityEngine;

[System.Serializable]
public class WeaponFLaser : WeaponF 
{
	
	public AudioController AC;
	
	public string animHold;															// continuous beam after squeezed
	public string animSqueeze;														// shoot command & building up energy
	public string animRelease;														// increased degradation after release
	
	public string animAvatarHold;													// same procedure for the Avatar
	public string animAvatarSqueeze;
	public string animAvatarRelease;
	
	public bool laserOn;
	public bool laserVisible;
	public int laserPushes;															// counts PlayLaser starts, so a squeeze outlived by a new push ends quietly

	
	
	
	public override void Start()		
	{
		// Doubles every clip on this GameObject's Animation. base.Start runs afterwards and sets
		// animLoad on weaponGO back to 1 or 1.5.
		foreach(AnimationState i in animation)									// uuugly, but necessary with out special charging/construction-up animations
			i.speed = 2;																// for that kinda motion
		
		if(animHold != "")
			weaponGO.animation[animHold].wrapMode = WrapMode.Loop;
		
		if(animSqueeze != "")
			weaponGO.animation[animSqueeze].wrapMode = WrapMode.ClampForever;
		
		if(animRelease != "")
			weaponGO.animation[animRelease].wrapMode = WrapMode.ClampForever;
		
		if(animAvatarHold != "")
			avatar.animation[animAvatarHold].wrapMode = WrapMode.Loop;
		
		if(animAvatarSqueeze != "")
			avatar.animation[animAvatarSqueeze].wrapMode = WrapMode.ClampForever;
		
		if(animAvatarRelease != "")
			avatar.animation[animAvatarRelease].wrapMode = WrapMode.ClampForever;
		
		print("Laser Start Done");
		
		base.Start();
	}
	
	
	
	
	
	
	/// <summary>
	/// Does nothing, because the laser is driven by touches in Update and by PlayLaserBurst.
	/// </summary>
	public override IEnumerator PlayFire()
	{
		yield return null;
	}

	
	/// <summary>
	/// Fires for 1 second, then releases.
	/// </summary>
	public virtual IEnumerator PlayLaserBurst()
	{
		StartCoroutine_Auto( PlayLaser() );
		yield return new WaitForSeconds(1);
		
		PlayLaserRelease();
	}
	
	public virtual IEnumerator PlayLaser()
	{
		print("PlayLaser");
		
		laserOn = true;
		int push = ++laserPushes;
		
		if(animSqueeze != "")
			weaponGO.animation.Play(animSqueeze);
			
		
		
		if(animAvatarSqueeze != "")
			avatar.animation.Play(animAvatarSqueeze);
		
		
		
		AC.PlayBackgroundSound("Weapon/laser_squeeze");
		
		// Hold starts halfway through the squeeze clip's unscaled length; for example, a 2 s clip
		// gives a 1 s wait. Without a squeeze clip it starts at once.
		if(animSqueeze != "")
			yield return new WaitForSeconds(weaponGO.animation[animSqueeze].length/2);
		
		// A release during the squeeze clears laserOn, so the hold loop and its looping sound
		// never start; after a new push, that push's own squeeze starts them.
		if(laserOn && push == laserPushes)		// if laser is still on 
		{
			if(animHold != "")
				weaponGO.animation.Play(animHold);
			
			if(animAvatarHold != "")
				avatar.animation.Play(animAvatarHold);
			
			
			AC.PlayBackgroundSound("Weapon/laser_fireloop");
			AC.SetLooping(true);
			
			laserVisible = true;
		}
		
	}
	
	public virtual void PlayLaserRelease()
	{
		print("PlayLaserRelease");
		
		if(animRelease != "")
			weaponGO.animation.Play(animRelease);
			
		if(animAvatarRelease != "")
			avatar.animation.Play(animAvatarRelease);
			
		
		
		AC.PlayBackgroundSound("Weapon/laser_drop");
		
		AC.SetLooping(false);
		
		laserVisible = false;
		laserOn = false;
		
		// The controller's last shot time is reset after every release.
		WeaponController.ResetLastShotTime();
	}

	/// <summary>
	/// Returns at once, with the base drop running as a separate coroutine on this component.
	/// </summary>
	public override IEnumerator PlayDrop(WeaponF otherWeapon)
	{
		print("PlayDrop on Laser");
		laserOn = false;
		laserVisible = false;
		
		StartCoroutine_Auto( base.PlayDrop(otherWeapon) );
		
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;	 
	}

	public override void Disable()
	{
		laserOn = false;
		laserVisible = false;
		
		base.Disable();
	}

	
	
	
	
	public virtual void Update()
	{
		if(on == true)
		{
			
			if(weaponGO.animation.isPlaying == false)											// this prevents the laser from starting again after it has been disabled
				PlayReady();																	// I don't know why, but this one fixes it.
			
			
			// Any touch fires. laserOn is set before PlayLaser's first yield, so holding a touch
			// starts it only once per push.
			if(Input.touchCount >= 1)
			{
				if(laserOn == false)															// also only execute once per push!
					StartCoroutine_Auto( PlayLaser() );
			}
			else
				if(laserOn == true)
				{
					PlayLaserRelease();
				}
			
		}


		
		
	}

	public override void Main()
	{
	}
}
