/*
 * Walks an enemy through waypoints generated at start-up between its position and the world
 * origin, each one dropped onto level geometry by a downward raycast. StartUp fills dynWaypoints
 * and then hands control to NextWaypoint, which turns the enemy toward the current point. The
 * CheckForWaypoint coroutine then advances the index once per second. Update keeps walking forward
 * until arrived is set, either by passing the last waypoint or by Attack.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable] 
public class EnemyWalkTargetController : MonoBehaviour {
	
	public GameController GC;
	
	public int health = 100;
	public float speed = 1.0f;
	public float attackRate = 1.0f;
	public int attackStrength = 5;
	private Vector3 target = new Vector3(0,0,0);
	public int numWaypoints = 5;
	public int currentTargetWaypoint = -1;
	public Vector3[] dynWaypoints = new Vector3[5];
	public bool arrived;
	public float wpTime;
	public Transform to;
	public LevelController level;
	public float targetOffset = 1.0f;
	public float randomFactor = 5.0f;
	public bool dead = true;
	
	public virtual void StartUp() {
	  GameObject levelG;
	  if(!level) {
		levelG = GameObject.FindWithTag("Level");
        level = (LevelController)levelG.GetComponent("LevelController");
	  }
	  
	  dynWaypoints = new Vector3[numWaypoints];
	  
	  // target is the origin, so wayDir equals the position and waypoint i lies i/numWaypoints of
	  // the way to the origin; with 5 waypoints from (0,0,100), the first lies at (0,0,80).
	  float factor = 1.0f/numWaypoints;
	
	  Vector3 wayDir = transform.position - target;
	  
	  Debug.DrawLine(wayDir, target, Color.blue);
	  
	  for(int i=1; i<numWaypoints; i++) {
		
		// This horizontal vector is perpendicular to the path and scatters each waypoint up to
		// randomFactor to either side.
		Vector3 rCross = Vector3.Cross(wayDir, Vector3.up);
	    
		Debug.DrawLine(transform.position - i*factor*wayDir - rCross.normalized*randomFactor, transform.position - i*factor*wayDir + rCross.normalized*randomFactor, Color.blue);	  
	  
		Vector3 range = (transform.position - i*factor*wayDir + rCross.normalized*randomFactor)-(transform.position - i*factor*wayDir - rCross.normalized*randomFactor);
		bool onLevel = false;
		float samplePoint = 1.0f;
		int misses = 0;
		
		RaycastHit Hit = new RaycastHit();
		// Rays only hit colliders on layer 9.
		int layerMask = 1 << 9;
		
		// Retries until a hit tagged Level is found; once a hundred rays have hit nothing (a
		// gap), the sample itself is taken.
		while(!onLevel) {
			
			// Picks a random point across the sideways band; samplePoint grows after each hit that
			// is not tagged Level, so later tries can land beyond the band's far edge.
			Vector3 samplePos = transform.position - i*factor*wayDir - rCross.normalized*randomFactor + Random.Range( (float) 0, (float) 1) * (range) * samplePoint;
			
			// The ray starts 200 units above the sample and reaches 400 units down, so it finds
			// ground within 200 units above or below.
			if( Physics.Raycast(new Ray(samplePos + Vector3.up*200, -Vector3.up), out Hit, 400, layerMask) ) {
				
				Debug.DrawLine(samplePos, Hit.point, Color.blue);
				if(Hit.collider.CompareTag("Level")) {
								
					// Waypoints here, and the enemy itself after the loop, are all shifted 15
					// units along +z, so they stay aligned.
					dynWaypoints[i-1] = Hit.point + Vector3.forward*15;
					onLevel = true;
				}
				
				samplePoint += 0.1f;		
				
			}
			else if(++misses >= 100) {
				dynWaypoints[i-1] = samplePos + Vector3.forward*15;
				onLevel = true;
			}
		}
		
		
	  }
	  
	  transform.position = transform.position + Vector3.forward*15;
	  
	  // Moves the index from -1 to 0 before CheckForWaypoint uses it as an index.
	  NextWaypoint();
	  StartCoroutine(CheckForWaypoint());
	  	  	
	}
	
	public virtual void OnDrawGizmos() {
	  Gizmos.color = Color.white;
	  for(int i=0; i<dynWaypoints.Length; i++) {
	    Gizmos.DrawIcon(dynWaypoints[i], "littleCross.psd");	
	    if(i > 0)
	    	Gizmos.DrawLine(dynWaypoints[i], dynWaypoints[i-1]);
	  }
	  Gizmos.DrawSphere(transform.position, 5f);
	}
	
	public virtual void NextWaypoint() {
		
		currentTargetWaypoint++;
		// Going past the last index sets arrived, which stops Update's movement and ends
		// CheckForWaypoint.
		if(currentTargetWaypoint < dynWaypoints.Length ) {
		  transform.LookAt(dynWaypoints[currentTargetWaypoint]);
		}
		else {
		  arrived = true;	
		}		
	}
	
	public virtual System.Collections.IEnumerator CheckForWaypoint () {
	  
	  while(!arrived) {
	    
	    yield return new WaitForSeconds(1.0f);
		
		// Only z is compared: a waypoint counts as reached once the enemy comes within
		// targetOffset of it along z.
		if(transform.position.z >= dynWaypoints[currentTargetWaypoint].z - targetOffset)
		  NextWaypoint();	  
	  }
	  
	}
	
	public virtual void Update () {
		
		if (!arrived) {
			transform.position += transform.forward * speed * Time.deltaTime * 10f;
		}
		
	}
	
	public virtual void ModifyHealthBy (int amount) {
		if(!dead) {
		  health += amount;
		
		  if(health <=0 && !dead) {
		  
		    StartCoroutine(Die());			
		  }
		}
	}
	
	
	public virtual System.Collections.IEnumerator Attack () {
		
		// Setting arrived also ends the waypoint loop in CheckForWaypoint.
		arrived = true;
		
		while (true) {
		
			yield return new WaitForSeconds(attackRate);
			
			if(!dead)
			  GC.avatar.Hurt(attackStrength);
		}
		
	}
	
	public virtual System.Collections.IEnumerator Die () {
	
		dead = true;
		
		for(int i=0; i<20; i++) {		  
		  // The rise adds up to 19 units over twenty steps before GC is told of the kill.
		  float newY = transform.position.y + 0.1f*i;
		  Vector3 newPos = transform.position;
		  newPos.y = newY;
		  transform.position = newPos;
		  yield return new WaitForSeconds(0.02f);
		}
		
		GC.KillEnemy(1);	
		
	}

    public virtual void OnCollisionEnter() {
        print("Collision!");
    }
    
    public virtual void OnTriggerEnter() {
        print("Collision!");
    }
}
