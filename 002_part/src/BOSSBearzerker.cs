using UnityEngine;
using System.Collections;

/// <summary>
/// Boss with three health phases (above 700, above 500, above 0); each phase throws faster and
/// favours double throws more as difficulty rises.
/// </summary>
public class BOSSBearzerker : BOSS
{
	// Available objects in the scene
	public Transform hand;
	public Transform hand2;
	public GameObject boss;
	
	public GameObject huggableProjectile;
	public GameObject[] projectile = new GameObject[2];
	
    public Renderer myRenderer;
    
	public float currentTossSpeed = 3.0f;
	public bool isIdle = true;
	private int hitCounter = 2;

	public bool busy;
	
	public float targetVal = 0.5f;
	public float currentVal = 0.5f;
	public float smoothTime = 0.3f;
	private float yVelocity = 0.0f;
	
	public float colMulti = 0.15f; //How hard should the boss jump?
	
	public GameController GC;
    
	
	
	public bool darkening;
	public float targetVal2 = 0.5f;
	public float currentVal2 = 0.5f;
	public float smoothTime2 = 0.3f;	
	private float yVelocity2 = 0.0f;	
	
	
	public override void Start()
	{
		if(!GC)
		{
			GameObject tempGO = GameObject.FindWithTag("Finish");
			GC = (GameController)tempGO.GetComponent("GameController");
		}
		
		// Animation setups 
		boss.animation["idle"].wrapMode = WrapMode.Loop;
		boss.animation["Toss"].wrapMode = WrapMode.Once;
		boss.animation["Toss2"].wrapMode = WrapMode.Once;
		boss.animation["Injury"].wrapMode = WrapMode.Once;
		boss.animation["Happy"].wrapMode = WrapMode.Once;
		
		// Animation event that will activate the huggable
		AnimationEvent animEvent = new AnimationEvent();
		// The same event object is reused: AddEvent takes its values at the call, so changing time
		// afterwards adds a new event rather than moving this one.
		animEvent.time = 1.999f;
		animEvent.functionName = "StartUpHuggable";
		boss.animation["Toss"].clip.AddEvent(animEvent);
		
		animEvent.time = 1.8f;
		boss.animation["Toss2"].clip.AddEvent(animEvent);
		
		// Toss2 gets two release events, one per hand; StartUpHuggable releases projectile[1]
		// first, then projectile[0].
		animEvent.time = 2.2f;
		boss.animation["Toss2"].clip.AddEvent(animEvent);
		
		
		//make sure the camera is facing the boss very straight
		Debug.Log("Changed Camera Stuff here");		
		// Only the x component of the quaternion is zeroed, not an Euler angle, and the result is
		// not normalised.
		Quaternion tempEulerAng = avatar.cameraPivot.rotation;
		tempEulerAng.x = 0;
		avatar.cameraPivot.rotation = tempEulerAng;
	}

	// Runs the whole boss battle
	public override IEnumerator StartBossBattle()
	{
		// Shoot all the time
		print("Boss Battle Started");
		
		// Just wait two seconds before starting
		yield return new WaitForSeconds(2.0f);
        
        // Shared across all three phases, so a pause can come early in a new phase if the counter
        // was already at 1 or 2.
        int throwCounter = 0;
		while(health > 700)
		{
			// Wait until we are not doing anything special
			if(isIdle)
			{
			    // After three throws wait for some time
                throwCounter++;
				if (throwCounter>=3)
				{
                    throwCounter = 0;
                    yield return new WaitForSeconds(2.0f); // Wait a little more                    
                }
                
				// Not awaited: the loop times the next throw itself, so the wait below must
				// outlast the toss coroutine or two tosses can overlap.
				StartCoroutine(Toss(3.0f));
				yield return new WaitForSeconds(3.3f);
			}
			else yield return null;
			
			if(Random.Range(0,100) > 50 && isIdle)
			{
				yield return StartCoroutine(Jump());
			}
		}

        print("Bearzerker: ROAR! Toss-Speed now 2.0!");
		while(health > 500)
		{
			// Wait until we are ready
			if(isIdle)
			{
			    // After three throws wait for some time
                throwCounter++;
				if (throwCounter>=3) 
                {
                    throwCounter = 0;
                    yield return new WaitForSeconds(4.0f - GC.difficulty); // Wait a little more
                }

				// Range with int bounds excludes the maximum, so roll is 0..10; roll < 5 gives a
				// single toss 5 times in 11.
				int roll = Random.Range(0,(int)11.0f);
				if(roll < 5) 
					StartCoroutine(Toss(4.5f - 0.7f*GC.difficulty));
				else 
					StartCoroutine(Toss2(4.0f- 0.5f*GC.difficulty));
				
				// Wait times assume difficulty is 0, 1 or 2; any other value takes the 2.8 second
				// branch.
				if(GC.difficulty == 0)
				    yield return new WaitForSeconds(4.3f);
				else if(GC.difficulty == 2)
				    yield return new WaitForSeconds(2.3f);
				else
				    yield return new WaitForSeconds(2.8f);
			}
			else yield return null;
			
			if(Random.Range(0,100) > 50 && isIdle)
			{
				yield return StartCoroutine(Jump());
			}
		}
		
		print("Bearzerker: ROAR! Toss-Speed now 1.5!");
		while(health > (0))
		{
			// Wait until we are not doing anything special
			if(isIdle)
			{
			    // After three throws wait for some time
                throwCounter++;
				if (throwCounter>=3) 
                {
                    throwCounter = 0;
                    yield return new WaitForSeconds(2.0f); // Wait a little more
                }
                
				int roll = Random.Range(0,(int)11.0f);
				// Higher difficulty favours single tosses: at difficulty 2, roll < 5, and toss
				// time is 2.5 - 1.0 = 1.5 seconds.
				if(roll < (3 + GC.difficulty))
					StartCoroutine(Toss(2.5f - 0.5f*GC.difficulty));
				else
					StartCoroutine(Toss2(3.0f - 0.5f*GC.difficulty));
				
				if(GC.difficulty == 0)
				    yield return new WaitForSeconds(4.3f);
				else if(GC.difficulty == 2)
				    yield return new WaitForSeconds(2.3f);
				else
				    yield return new WaitForSeconds(2.8f);
			}
			else yield return null;
			
			// Health is rechecked so a jump is not started after the killing hit.
			if((health > 0) && (Random.Range(0,101) >= 50) && isIdle)
			{			
				yield return StartCoroutine(Jump());
			}
		}
		avatar.SetVerticalCameraMovement(false);
		print("Boss Defeated!");
	}

	// Other functions:
    
	public override void ModifyHealthBy ( int amount  )
	{
		// Starts at 2, so the first hit already triggers Injury; afterwards every third hit does,
		// and always on a lethal hit.
		hitCounter++;
		
		if(hitCounter > 2 || (health + amount) <= 0)
		{
			hitCounter = 0;
			boss.animation.Play("Injury");
			isIdle = false;
			// Held projectiles are destroyed so an interrupted throw cannot be released later by
			// an animation event.
			for(int i=0; i<projectile.Length; i++)
				if(projectile[i]) 
					Destroy(projectile[i]);
		}
		base.ModifyHealthBy( amount );
		Darken();
	}
    
 
    public override void Darken ()
	{
        currentVal2 = myRenderer.material.color.r;
        // Colour follows health: 500 health gives 0.6, and anything at or above 900 is clamped to
        // full brightness 1.0.
        targetVal2 = (float)health*0.001f + 0.1f;
        if(targetVal2>1.0f) targetVal2 = 1.0f;
        
        darkening = true; 
	}


/*---------------------------
    SpecialAttack-Methods
---------------------------*/
	public override IEnumerator Jump()
	{	
		print("JUMP!");
		// Turning "busy" up
		isIdle = false;
		busy = true;

		// Playing the animation 
		boss.animation.Play("Happy");
			   
		// Jump!
		// randomize his placement somewhat
		float randomVal = Random.Range((-1.0f),(1.0f));
		
		// Offset magnitude is always between 15 and 25, so every jump moves noticeably.
		if(randomVal<0)
			randomVal = (randomVal*10) - 15;
		else 
			randomVal = (randomVal*10) + 15; 
		
		targetVal = targetVal + randomVal;
		
		// don't jump out of bounds!
		if(targetVal < (-50))
			targetVal += Mathf.Abs(randomVal*1.5f);
	
		if(targetVal > (50))
			targetVal -= Mathf.Abs(randomVal*1.5f);
		
		// wait for the jump and animation to complete
		yield return new WaitForSeconds(boss.animation["Happy"].clip.length + 0.2f);
		
		// "busy" is turned down in Update()
	}
	
	public override IEnumerator Toss(float sec)
	{
		// Read by StartUpHuggable when the animation event fires, so it must be set before that
		// event's time.
		currentTossSpeed = sec;
	    boss.animation.Play("Toss");
		
		// Wait for one animation tick
		yield return new WaitForSeconds(.25f);
		
		// Delete any pending projectiles if there are any
		if(projectile[0])
			Destroy(projectile[0]);
		
		// Instantiate the huggable projectile
		projectile[0] = Instantiate(huggableProjectile, Vector3.zero, Quaternion.identity) as GameObject;
		
		// Give it a parent so the animation will continue to play
		projectile[0].transform.parent = hand;
		projectile[0].transform.localPosition = Vector3.zero;
		projectile[0].transform.localRotation = Quaternion.identity;
		
		// Wait until the animation is complete
		yield return new WaitForSeconds (1.0f);
		
		// Play the plush animation
		if (projectile[0]) {	
			// Play the huggable animation
			Transform huggableTransform = projectile[0].transform.Find("HuggableProjectile");
			// Assumes the prefab has a child named "HuggableProjectile" with an Animation;
			// otherwise this throws.
			huggableTransform.gameObject.animation.Play();
			
			// Wait some more till the animation is complete
			yield return new WaitForSeconds(.75f);
		}
	}
	
	public override IEnumerator Toss2(float sec)
	{
		boss.animation.Play("Toss2");
		currentTossSpeed = sec;

		// Wait for some animation time ticks
		yield return new WaitForSeconds(.30f);
		
		// Delete the existing projectiles if there are any
		if(projectile[0])
			Destroy(projectile[0]);
		
		// Instantiate something 
		projectile[0] = Instantiate(huggableProjectile, Vector3.zero, Quaternion.identity) as GameObject;
		
		// Give it a parent so the animation will continue to play
		projectile[0].transform.parent = hand;
		projectile[0].transform.localPosition = Vector3.zero;
		projectile[0].transform.localRotation = Quaternion.identity;
		
		// Wait till the second throw
		yield return new WaitForSeconds(.30f);
		
		// Delete the existing left projectile if there are any
		if(projectile[1])
			Destroy(projectile[1]);
		
		// Instantiate something else
		projectile[1] = Instantiate(huggableProjectile, Vector3.zero, Quaternion.identity) as GameObject;
		
		// Give it a parent so the animation will continue to play
		projectile[1].transform.parent = hand2;
		projectile[1].transform.localPosition = Vector3.zero;
		projectile[1].transform.localRotation = Quaternion.identity;
		
		// Wait for the animations to finish
		yield return new WaitForSeconds(.80f);
		if (projectile[0]) {	

			// Play the huggable animation
			Transform huggableTransform = projectile[0].transform.Find("HuggableProjectile");
			huggableTransform.gameObject.animation.Play();
		}
		if (projectile[1]) {

			// Play the huggable animation
			Transform huggableTransform = projectile[1].transform.Find("HuggableProjectile");
			huggableTransform.gameObject.animation.Play();
				
			// Wait for the remainder of the animation
			yield return new WaitForSeconds(1.50f);
		}
	}
	
	public override void StartUpHuggable()
	{
		print("StartUpHuggable!");
		// projectile[1] is preferred so Toss2's two events release the left-hand plush first and
		// the right-hand one second.
		int which = 0;
		if(projectile[1])
			which = 1;
		else if(projectile[0])
			which = 0;
		
		if(projectile[which])
		{
			// Reparenting detaches the plush from the hand so it no longer follows the toss
			// animation.
			projectile[which].transform.parent = nmeGroup;
			HuggableProjectileScript hps = (HuggableProjectileScript)projectile[which].AddComponent("HuggableProjectileScript");
			hps.avatar = avatar;
			hps.duration = currentTossSpeed;
			// Cleared so a later event or an Injury does not release or destroy the already-thrown
			// plush.
			projectile[which] = null;
		}
	}

	public override void Update()
	{	
		// Return to idle once the current animation has finished
		if(!boss.animation.isPlaying)
		{
			// Any finished one-shot animation, including Injury and Happy, ends back in idle and
			// re-enables the battle loop.
			boss.animation.Play("idle");
			isIdle = true;
		}
		
		
		// Jump-lerp
		if(busy)
		{
			float newPos = Mathf.SmoothDamp(currentVal, targetVal, ref yVelocity, smoothTime);
			currentVal = newPos;
			transform.position = new Vector3(currentVal, transform.position.y, transform.position.z);
			
			// Snaps when within 0.001 of the target; an exact match never passes this test, so
			// busy stays true then.
			if((currentVal < targetVal && targetVal - currentVal < 0.001f) || (currentVal > targetVal && currentVal - targetVal < 0.001f)) 
			{
				currentVal = targetVal;
				busy = false;
			}
		}
		
		
		// Darken-lerp
        if(darkening)
        {
            float newCol = Mathf.SmoothDamp(currentVal2, targetVal2, ref yVelocity2, smoothTime2);
            currentVal2 = newCol;
            myRenderer.material.color = new Color(currentVal2, currentVal2, currentVal2);
			
			if((currentVal2 < targetVal2 && targetVal2 - currentVal2 < 0.001f) || (currentVal2 > targetVal2 && currentVal2 - targetVal2 < 0.001f)) 
			{
				currentVal2 = targetVal2;
				darkening = false;
			}
        }
		
	}
}
