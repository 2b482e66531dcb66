using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class WeaponF : MonoBehaviour
{
	
	public bool ready; // ready flag from Start() to get around a nasty problem with an execution orders



	// General settings
	public GameObject avatar;
	public AvatarController avatarScript;
	public WeaponController WeaponController;
	
	public int weaponID;										// each weapon needs a ID -> is set by Weaponcontroller
	
	// Animations for secundary weapons	
	public GameObject weaponGO;              					// the GameObject of the Weapon (!! This is automatically set in Awake() if not used) !!
	public GameObject weaponSkin;								// the renderer/skin of the weapon to switch off on drop or on at switch
	
	public string weaponName;									// Name of the weapon

	public float weaponStartUpTime = 0.5f;						// Defines when the weapon is ready to be used (charging period) - untypical value of 0.5 due to Laser
																// to be ignored by all weapons that don't require startup

	public bool weaponReadyForFiring;						// flag to turn weapon switching on and off (charging period, status indicators)
	
	
	public bool weaponInUse;									// status toggling between in use/not in use to filter out things like weapon swaps during drop animations
	
	// Animations
	public string animSwitch;		// switching to this weapon 
	public string animDrop;			// dropping/disabling this weapon
	public string animDeath;		// self-destruct
	public string animReady;		// idle state outside shooting animation
	public string animFire;			// fire once
	public string animLoad;			// reload command
	public string animAvatarSwitch;
	public string animAvatarDrop;
	public string animAvatarDeath;
	public string animAvatarReady;
	public string animAvatarFire;
	public string animAvatarLoad;
	
	public bool singleShot;										// for weapons that only shoot once per usage and then switch back (such as throw weapons)
	public bool emergencyOffDuringActive;						// player pushes away, weapon resets to backup weapon

	public bool instaReloadOnSwitch;							// switching to the weapon instantly reloads the other weapon
	public bool autoFireOnSwitch;								// switching to the weapon instantly fires 
	
	/// <summary>
	/// PlayAutoFire waits switchPointSec + dropPointSec before swapping back, so with the defaults
	/// of 2 and 2 the swap comes 4 seconds after auto-fire starts.
	/// </summary>
	public float switchPointSec = 2;							// time when animSwitch of other weapon is ended and thus when this weapon switches
	public float dropPointSec = 2;								// time before old weapon is switched to new weapon
    public bool dropIsSwitchBackwards;      					// set to true if animDrop is identical with animSwitch of the other weapon
    																// then don't use this weapon's animDrop, but let the reload animation play full out an only switch



	public bool on;

	public virtual void Awake()
	{	
		if(!weaponGO)
			weaponGO = gameObject;
		
		if(!weaponSkin)
			weaponSkin = weaponGO;
		
		// An empty name falls back to the GameObject's name.
		if(weaponName == "")
			weaponName = (gameObject as GameObject).name;
		
		if(!avatar)
			print("WARNING - THIS SHOULD NOT HAPPEN: Avatar unassigned on " + (gameObject as GameObject).name + "!");
		
	}

	public virtual void Start()
	{
		
		// ClampForever holds the last frame, so one-shot clips keep their end pose until another
		// clip plays; only the ready clips loop.
		if(animSwitch != "")
			weaponGO.animation[animSwitch].wrapMode = WrapMode.ClampForever;
		
		if(animDrop != "")
			weaponGO.animation[animDrop].wrapMode = WrapMode.ClampForever;
		
		if(animDeath != "")
			weaponGO.animation[animDeath].wrapMode = WrapMode.ClampForever;
		
		if(animReady != "") 
			weaponGO.animation[animReady].wrapMode = WrapMode.Loop;
			
		if(animFire != "") 
			weaponGO.animation[animFire].wrapMode = WrapMode.ClampForever;
		
		if(animLoad != "") 
		{
			weaponGO.animation[animLoad].wrapMode = WrapMode.ClampForever;
			// ShotgunReload plays at 1.5 speed and every other load clip at 1.
			if(animLoad != "ShotgunReload")
				weaponGO.animation[animLoad].speed = 1;
			else
				weaponGO.animation[animLoad].speed = 1.5f;
		}
			
		if(animAvatarSwitch != "")
			avatar.animation[animAvatarSwitch].wrapMode = WrapMode.ClampForever;
		
		if(animAvatarDrop != "")
			avatar.animation[animAvatarDrop].wrapMode = WrapMode.ClampForever;
		
		if(animAvatarDeath != "")
			avatar.animation[animAvatarDeath].wrapMode = WrapMode.ClampForever;
		
		if(animAvatarReady != "") 
			avatar.animation[animAvatarReady].wrapMode = WrapMode.Loop;
			
		if(animAvatarFire != "") 
			avatar.animation[animAvatarFire].wrapMode = WrapMode.ClampForever;
		
		if(animAvatarLoad != "") 
		{
			avatar.animation[animAvatarLoad].wrapMode = WrapMode.ClampForever;
			if(animAvatarLoad == "OliverShotgunReload")
				avatar.animation[animAvatarLoad].speed = 1.5f;
		}
			
		
		// Set last, so code that checks ready sees every wrap mode and speed already applied.
		ready = true;
	}

	public virtual void PlayReady()
	{
		if(animReady != "")
			weaponGO.animation.Play(animReady);
		
		if(animAvatarReady != "")
			avatar.animation.Play(animAvatarReady);
	}

	public virtual IEnumerator PlayFire()
	{		
		if(animFire != "")
			weaponGO.animation.Play(animFire);
		
		
		
		if(animAvatarFire != "")
			avatar.animation.Play(animAvatarFire);
		yield return null;
	}

	public virtual IEnumerator PlayAutoFire()		// this is called by WeaponController on auto-fire weapons (Upon switch)
	{
		print("PlayAutoFire!");
		// Shoot runs as a coroutine owned by WeaponController, not by this weapon.
		WeaponController.StartCoroutine_Auto( WeaponController.Shoot(new Vector2(-1,-1)) );
		
		yield return new WaitForSeconds(switchPointSec + dropPointSec);
		
		print("PlayAutoFire: SwapWeapon");
		
		
		
		
		// Single-shot weapons clear their in-use state before asking the controller to swap.
		if(singleShot)
		{
			emergencyOffDuringActive = false;
			weaponInUse = false;
		}
		
		WeaponController.SwapWeapon();
		
	}
	
	public virtual void PlayReload()
	{
					
		if(animLoad != "")
			weaponGO.animation.Play(animLoad);
		
		if(animAvatarLoad != "")
			avatar.animation.Play(animAvatarLoad);
	}
	
	public virtual void PlayDeath()
	{
					
		if(animDeath != "")
			weaponGO.animation.Play(animDeath);
		
		if(animAvatarDeath != "")
			avatar.animation.Play(animAvatarDeath);
		
		on = false;
	}

	/// <summary>
	/// Enable runs both before and after the wait, so with a startup time two StartUpDelay
	/// coroutines run, and the first one to finish while on sets weaponReadyForFiring.
	/// </summary>
	public virtual IEnumerator PlaySwitch(WeaponF otherWeapon)
	{
		
		if(instaReloadOnSwitch)
			WeaponController.ReloadSecondaryWeapon();
		
		Enable();
		
		if(autoFireOnSwitch)
			StartCoroutine_Auto( PlayAutoFire() );
		
		
		if(animSwitch != "")
		{	
			// Stop halts every running clip, on all layers, before the switch clip starts.
			weaponGO.animation.Stop();
			weaponGO.animation.Play(animSwitch);
		}
		
		if(animAvatarSwitch != "")
		{
			avatar.animation.Stop();
			avatar.animation.Play(animAvatarSwitch);
		}
		yield return new WaitForSeconds(switchPointSec);
				
		// Enable above set on to true, so this is false only if Disable or PlayDeath ran during
		// the wait; the other weapon then stays enabled.
		if(on)
			otherWeapon.Disable();
		Enable();
		
	}
	
	public virtual IEnumerator PlayDrop(WeaponF otherWeapon)
	{
		print("PlayDrop WeaponF");
		
		// Weapons with a startup time lose readiness as soon as the drop begins, so they cannot
		// fire while dropping.
		if(weaponStartUpTime > 0)			
			weaponReadyForFiring = false;
			
		if(dropIsSwitchBackwards == false)		// if this is false, we need to play our own drop animation
		{
			if(animDrop != "")
				weaponGO.animation.Play(animDrop);
				
			if(animAvatarDrop != "")
				avatar.animation.Play(animAvatarDrop);
		}
		
		yield return new WaitForSeconds(dropPointSec);
						
		// The other weapon is enabled before this one is disabled, and only if this weapon was not
		// already switched off during the wait.
		if(on)
		{
			otherWeapon.Enable();
			Disable();
		}
	}
	
	public virtual void Disable()
	{
		weaponSkin.renderer.enabled = false;

		if(singleShot)
			emergencyOffDuringActive = false;
			

		if(weaponStartUpTime > 0)			
			weaponReadyForFiring = false;
		
		weaponInUse = false;

		on = false;
	}

	public virtual void Enable()
	{
		
		weaponInUse = true;
		
		if(singleShot)
			emergencyOffDuringActive = true;
		
		print("Enabling " + weaponName);
		
		if(weaponStartUpTime > 0)			
			StartCoroutine_Auto( StartUpDelay() );			// start a charging sequence for non-automatic weapons, such as laser beam (virtual - in this case not called at all for other weapons)
		
		weaponSkin.renderer.enabled = true;

		on = true;
	}

	public virtual IEnumerator StartUpDelay()					// this defines the startup delay for non-automatic weapons such as laser beam
	{		
		yield return new WaitForSeconds(weaponStartUpTime);
		
		// If the weapon was disabled during the delay, it stays not ready until the next Enable.
		if(on == true)
		{
			weaponReadyForFiring = true;
			print("Weapon Ready for firing!");
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}

}
