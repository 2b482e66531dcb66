using System.Collections;
using System;
using UnityEngine;

[System.Serializable]
public class WeaponFFlamethrowerX : WeaponF 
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
	/// forceFireOn keeps Update from releasing the burst for 0.5 s. After that the flames stay only
	/// while two or more touches remain.
	/// </summary>
	public override IEnumerator PlayFire()		// this is called by WeaponController on single shot weapons
	{
		
		
		print("Flamethrower Fire burst!");
		
		PlayFlames();
		forceFireOn = true;
		
		yield return new WaitForSeconds(0.5f);						// cut switchPoint/shot fired
		forceFireOn = false;	
		
		if(Input.touchCount < 2)	// 2 taps to fix the bug of having 2 fingers on the extinguisher stay flaming
										
			PlayFlamesRelease();
		
	}

	
	
	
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

	
	
	
	/// <summary>
	/// Two or more touches light the flames. Fewer touches release them, but only once the forced
	/// burst has ended.
	/// </summary>
	public virtual void Update()
	{
		if(on == true)
		{
			
			
			// When no clip is playing, the ready loop is restarted.
			if(weaponGO.animation.isPlaying == false)										// this prevents the flames from starting again after they have been disabled
				PlayReady();																// I don't know why, but this one fixes it.
			if(Input.touchCount > 1)
			{
				if(fireOn == false)
				{	
					PlayFlames();
					// Touch-held flames are not forced, so lifting fingers stops them.
					forceFireOn = false;
					
				}			
			}
			else
				if(fireOn == true && forceFireOn == false)
				{
					PlayFlamesRelease();
				}
				
		}


		
		
	}

	public override void Main()
	{
	}
	

}
