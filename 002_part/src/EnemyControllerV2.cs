/*
 * Moves an enemy straight ahead while steering toward wpTarget, then holds position and hurts the
 * player's avatar once Attack runs. When health runs out it floats upward and reports the kill to
 * the game controller. Movement in Update and steering in FixedUpdate both stop once arrived is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EnemyControllerV2 : MonoBehaviour {
	
	public GameController GC;
	public AudioController AudioController;	
	public int health = 100;
	public float speed = 1.0f;
	public float attackRate = 1.0f;
	public int attackStrength = 5;
	private Vector3 target = new Vector3(0,0,0);
	public int numWaypoints = 5;
	public int currentTargetWaypoint = -1;
	public Vector3[] dynWaypoints = new Vector3[5];
	public bool arrived;
	public Transform wpTarget;
	public LevelController level;
	public float targetOffset = 1.0f;
	public float randomFactor = 5.0f;
	public bool dead = true;

	public virtual void StartUp() {
	  if(!level) {
		GameObject levelG = GameObject.FindWithTag("Level");
        level = (LevelController)levelG.GetComponent("LevelController");
	  }
	}
	
	public virtual void Update () {
		
		// Covers speed * 10 units per second along the facing, so a speed of 1 gives 10 units a
		// second.
		if (!arrived) {
			transform.position += transform.forward * speed * Time.deltaTime * 10f;
		}
		
	}
	
	public virtual void FixedUpdate() {
		
		if(!arrived) {
			transform.LookAt(wpTarget);
		}
		
	}
	
	public virtual void ModifyHealthBy (int amount) {
		// dead starts true, so damage is ignored until it is set false; Die sets it true again, so
		// later hits cannot start a second Die.
		if(!dead) {
		  health += amount;
		
		  if(health <=0 && !dead) {
		  
		    StartCoroutine(Die());			
		  }
		}
	}
	
	
	/// <summary>
	/// Loops forever, hurting the avatar every attackRate seconds while alive; setting arrived
	/// first freezes the enemy where it stands.
	/// </summary>
	public virtual System.Collections.IEnumerator Attack () {
		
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
		  // Each step adds 0.1 * i to the height, a total rise of 19 units over about 0.4 seconds.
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
