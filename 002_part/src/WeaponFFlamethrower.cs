using System.Collections;
using System;
using UnityEngine;

[System.Serializable]
public class WeaponFFlamethrower : WeaponF 
{
	
	public bool fireOn;
	public bool forceFireOn=true;
	public bool fireVisible;
	public ParticleEmitter fireParticles;
	public int firePartIfOff=50;
	public int firePartIfOn=200;
	
	public GameController GC; 
	
	
	public override void Start()	
	{ 
		StartCoroutine_Auto( ParticleSetup() );
		
		base.Start();
	}
	
	/// <summary>
	/// GC must be assigned, and the loop checks gameStarted once per frame until it is true. Min
	/// and max emission are set equal, so the rate is fixed.
	/// </summary>
	public virtual IEnumerator ParticleSetup()		// can't play this in init() because the required GC is null at this point, so Start() of the weapons it is
	{
		while(GC.gameStarted == false)
			yield return null;
		
		if(!GC.particlesOn)
		{
			fireParticles.minEmission = firePartIfOff;
			fireParticles.maxEmission = firePartIfOff;
		}
		else
		{
			fireParticles.minEmission = firePartIfOn;
			fireParticles.maxEmission = firePartIfOn;
		}
	}
	
	/// <summary>
	/// Forcing readiness keeps PlayFlames from being blocked by the startup delay. Timeline: 1.2 s
	/// burst, 2.3 s of flames, release, then 0.5 s, so the swap comes 4.0 s after start.
	/// </summary>
	public override IEnumerator PlayAutoFire()		// this is called by WeaponController on auto-fire weapons (Upon switch)
	{
		
		
		print("PlayAutoFire Flamethrower!");
		weaponReadyForFiring = true;
		
		WeaponController.StartCoroutine_Auto( WeaponController.Shoot(new Vector2(-1,-1)) );		// this plays the fire burst animation etc.
		
		yield return new WaitForSeconds(1.2f);						// cut switchPoint/shot fired
		forceFireOn = false;												// and this trigers the shutting down of fire speed of the shooting script
		
		PlayFlames();
		
		yield return new WaitForSeconds(2.3f);
		
		
		
		PlayFlamesRelease();
		yield return new WaitForSeconds(0.5f);
		
		if(singleShot)
		{
			emergencyOffDuringActive = false;
			weaponInUse = false;
		}
		
		print("PlayAutoFire: SwapWeapon");
		WeaponController.StartCoroutine_Auto( WeaponController.SwapWeapon(true) );
	
	}

	
	
	
	/// <summary>
	/// Does nothing until weaponReadyForFiring is true.
	/// </summary>
	public virtual void PlayFlames()
	{
		if(weaponReadyForFiring)
		{
			fireOn = true;
			fireParticles.emit = true;
			fireVisible = true;
		}
	}
	
	public virtual void PlayFlamesRelease()
	{
		
		fireParticles.emit = false;
		fireVisible = false;
		fireOn=false;
	}

	/// <summary>
	/// Returns at once; the base drop runs as its own coroutine here, so a caller yielding on this
	/// does not wait for the drop point.
	/// </summary>
	public override IEnumerator PlayDrop(WeaponF otherWeapon)
	{
		PlayFlamesRelease();
		
		StartCoroutine_Auto( base.PlayDrop(otherWeapon) );
		
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;	 
	}

	public override void Disable()
	{
		fireOn = false;				
		fireVisible = false;
		base.Disable();
	}

	
	
	
	public virtual void Update()
	{
	}

	public override void Main()
	{
	}
	

}
