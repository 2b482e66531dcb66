/*
 * Drives one enemy along a path toward a target point. StartUp scatters waypoints onto level
 * ground with downward raycasts. NextWaypoint turns the enemy toward each waypoint,
 * CheckForWaypoint polls for arrival, and Update moves it forward every frame. Giants enter
 * through StartUpSideways on one of two fixed level routes and switch to StartUp when first
 * damaged. Damage goes through ModifyHealthBy, which picks a hurt sound and a death variant; Die
 * reports the kill to GC, plays a death animation, sinks the body and destroys it. An enemy
 * blocked by this one is kept in inTheWayOf and is sent Continue when this one moves on or dies.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Source of the kill and spawn counters, the avatar, weapon ammo and particle settings;
    /// SelfDiagnostic looks it up when left unassigned.
    /// </summary>
    public GameController GC;
    
    public AudioController AudioController;
    
    public LevelController level;

    //number of gameobjects attached as children, indices set in the editor
    public GameObject[] collisionItems = new GameObject[3];
    
    public int health = 100;
    
    public bool dead = false;
    
    /// <summary>
    /// Update moves the enemy speed times ten units per second along vForward.
    /// </summary>
    public float speed = 1;
    
    /// <summary>
    /// For non-giants, StartUp adds numWaypoints * 0.5 of this and each NextWaypoint takes one off.
    /// With speed 1, five waypoints and 0.1, speed becomes 1.25, then 1.15 toward the first
    /// waypoint and 0.75 toward the fifth.
    /// </summary>
    public float speedOffset = 0.1f;
    
    public float attackRate = 1;
    public int attackStrength = 5;
    
    public bool stunned = false;    
    public bool burning = false;
    public bool giant = false;
    public bool giantAngry = false;
    public bool speedbear = false;
    
    //number of sound effects attached as audioclips
    public AudioClip[] sounds = new AudioClip[3];
    /// <summary>
    /// Die overwrites this with the chosen death animation's entry before Hurt reads it, because
    /// Hurt first waits 0.12 seconds.
    /// </summary>
    private float deathGroundHitSoundWaitTime = 1;
    
    //two mobs, one for water, one for normal blood spilling
    public GameObject[] bloodParticlePrefab = new GameObject[2];
    
    public GameObject dissolveParticlePrefab;
    public bool enableDissolve = true;
    
    /// <summary>
    /// Nothing here moves this from the origin. StartUp never writes the last dynWaypoints entry,
    /// so it keeps its default zero and lands on this point.
    /// </summary>
    private Vector3 target = new Vector3( 0, 0, 0);
    

    /// <summary>
    /// Models for each detail level. Index 0 is shown at start and index 1 from LODSwitchWaypoint
    /// on; SetCol, PlayWalk and Die work on these.
    /// </summary>
    public GameObject[] LODLevels = new GameObject[1];
    private bool LODOn = false;
    public int currentLODLevel;
    /// <summary>
    /// Once currentTargetWaypoint reaches this index, NextWaypoint swaps to LODLevels[1], and only
    /// once.
    /// </summary>
    public int LODSwitchWaypoint = 3;
    
    public string animWalk = "Walk";
    /// <summary>
    /// Index 0 serves giants and random deaths, and index 1 only anim 2 deaths.
    /// animDeathGroundHitSoundWaitTime is read with the same index.
    /// </summary>
    public string[] animDeath = new string[3];
    public float[] animDeathGroundHitSoundWaitTime = new float[3];
    
    /// <summary>
    /// Seconds between the position checks in CheckForWaypoint.
    /// </summary>
    public float waypointCheckFrequency = 1;
    
    public int numWaypoints = 5;    
    /// <summary>
    /// Index into dynWaypoints of the waypoint being walked to. NextWaypoint raises -1 to 0.
    /// SpillBlood and Die also compare it with GC distances as a measure of progress.
    /// </summary>
    public int currentTargetWaypoint = -1;
    
    /// <summary>
    /// Heading captured when the enemy faces a new waypoint; Update moves along it until the next
    /// turn.
    /// </summary>
    private Vector3 vForward;
    
    public Vector3[] dynWaypoints = new Vector3[5];    
    
    
    /// <summary>
    /// Set past the last waypoint or on attack; it stops forward movement and ends
    /// CheckForWaypoint.
    /// </summary>
    public bool arrived = false;
    /// <summary>
    /// Set by Wait and cleared by Continue; while set, Update barely moves the enemy.
    /// </summary>
    public bool waiting = false;
    
    /// <summary>
    /// A waypoint counts as reached this many units short of its z value.
    /// </summary>
    public float targetOffset = 1;

    /// <summary>
    /// Half-width of the crosswise lines StartUp samples waypoints on.
    /// </summary>
    public float randomFactor = 5;
    
    //an array of GameObjects
    public GameObject[] inTheWayOf               = new GameObject[0];
    /// <summary>
    /// Guards Continue so a second call is ignored while its relay is still running.
    /// </summary>
    public bool continueMessagesSent;
    public float messageSendingInterval   = 2;
    public float lastMessagesSent;

    public bool SelfDiagnostic()
    {
    if (!GC)
        {        
        GameObject controllerGO = GameObject.FindWithTag("Finish");
        
        GC = (GameController)controllerGO.GetComponent("GameController");
        }
    if (!level)
        {  
        print("WARNING! THIS SHOULD NOT HAPPEN: level unassigned!");
        level = GC.Level;
        }
    
    // Each of these lookups goes through GC, so GC must be found first.
    if (!AudioController) AudioController = GC.AudioController;
    
    // Always true. Callers yield it, which only delays their next step by one frame.
    return true;
    }
    
    public IEnumerator StartUp()
    {    
        //just in case
        yield return SelfDiagnostic();
        
        // Only numWaypoints - 1 entries are filled below; the last stays zero.
        dynWaypoints = new Vector3[numWaypoints];
        
        // With five waypoints this is 0.2, so the sampling lines cross the path at 20, 40, 60 and
        // 80 percent of the way to the target.
        float waypointFraction = 1f / numWaypoints;
        
        Vector3 dir = transform.position - target;
        
        Debug.DrawLine(dir, target, Color.blue);
        
        float lastFraction = -1f;
        float fraction = 0.5f;
        float spread = 1f;
        
        for (int z = 1; z < numWaypoints; z++)
            {
            // Perpendicular to the path in the horizontal plane. It only serves as a direction, so
            // it is normalized below.
            Vector3 side = Vector3.Cross(dir, Vector3.up);
            
            Vector3 lineStart = transform.position - z * waypointFraction * dir - side.normalized * randomFactor;
            Vector3 lineEnd = transform.position - z * waypointFraction * dir + side.normalized * randomFactor;
            
            Debug.DrawLine(lineStart, lineEnd, Color.blue);
            
            Vector3 span = lineEnd - lineStart;
            
            bool found = false;
            int misses = 0;
            RaycastHit hit;
            
            // Extra spread from a bad hit shrinks by a fifth on each later line but never drops
            // under 1. A spread of 2 becomes 1.6 on the next line.
            spread *= 0.8f;
            if (spread < 1) spread = 1;
            
            int layerMask = 1 << 9;
            
            // This keeps raycasting until a hit carries the "Level" tag. Once a hundred rays have
            // found no layer-9 collider (a gap under the line), the point on the line is taken.
            while (!found)
                {
                // After a widened line, the next point is drawn from the far 30 percent of the
                // line instead of all of it.
                if (lastFraction < 0)
                    fraction = Random.Range(0f, 1f);
                else
                    fraction = Random.Range(0.7f, 1f);
                
                // With spread above 1, the point can fall past lineEnd.
                Vector3 point = lineStart + fraction * span * spread;
                
                // The ray starts 200 units above the point and reaches 400 down, so ground up to
                // 200 units below is found.
                if (Physics.Raycast(new Ray(point + Vector3.up * 200, -Vector3.up), out hit, 400, layerMask))
                    {
                    Debug.DrawLine(point, hit.point, Color.blue);
                    
                    if (hit.collider.CompareTag("Level"))
                        {
                        dynWaypoints[z - 1] = hit.point;
                        
                        if (spread == 1)
                            lastFraction = -1;
                        else
                            lastFraction = fraction;
                        
                        found = true;
                        }
                    else
                        {
                        // Widening after a non-Level hit pushes later tries further out. Such hits
                        // do not add to misses.
                        spread += 0.5f;
                        }
                    }
                else if (++misses >= 100)
                    {
                    dynWaypoints[z - 1] = point;
                    found = true;
                    }
                }
            }
        
        // Level-of-detail switching only runs with at least two models.
        if (LODLevels.Length > 1) LODOn = true;
        
        if (LODOn) SwitchToLOD(0);
        
        if (!giant)
            {
            audio.pitch = Random.Range(0.8f, 1.2f);
            // Giants keep their speed and pitch unchanged.
            speed = speed + numWaypoints * 0.5f * speedOffset;
            }
        
        // Faces the first waypoint before polling starts.
        NextWaypoint();
        
        StartCoroutine(CheckForWaypoint());
    }
    
    public IEnumerator StartUpSideways()
    {    
        //just in case
        yield return SelfDiagnostic();

        // Giants stay idle for two seconds after setup.
        yield return new WaitForSeconds(2);
                
        giant = true;
        attackStrength = 15;
        
        dynWaypoints = new Vector3[6 ];

        // The integer range yields -50 to 49, so the first route is taken on 49 of 100 draws.
        if (Random.Range( -50,50) > 0)
            {
            for (int x = 0; x <6; x++)
                {
                dynWaypoints[x] = level.waypoints[x].position;             
                }
            }
        else
            {
            // The second route uses level waypoints 6 to 11, so level.waypoints needs at least
            // twelve entries.
            for (int z = 0, y = 6; y < 12; z++, y++)
                {
                dynWaypoints[z] = level.waypoints[y].position;
                }
            }

        // Standing on the first waypoint means the next check passes it at once.
        transform.position = dynWaypoints[0];          

        audio.pitch = 1;
        
        if (audio.clip) audio.Play();      

        NextWaypoint();

        StartCoroutine(CheckForWaypoint());
    
    }       

    public void SetCol(Color col)
    {
        foreach (GameObject lod in LODLevels)
            {
            // Subtracting darkens or tints every detail model by the same amount.
            lod.renderer.material.color = lod.renderer.material.color - (col);
            }
    }
    
    public void SwitchToLOD(int id)
        {
        currentLODLevel = id;
        
      
       // Choosing the last level destroys every other model, so that switch can't be undone. Any
       // other choice only hides them.
       for (int i = 0; i < LODLevels.Length; i++)
       {
       if (i == currentLODLevel)
           {
           LODLevels[i].SetActiveRecursively (true);
          }
           else if (currentLODLevel == (LODLevels.Length - 1))
           {
           Destroy(LODLevels[i]);

           }
          else
          {
          LODLevels[i].SetActiveRecursively (false);
          }
        }
        }
    
    public void NextWaypoint()
    {
    if (!dead)
        {
        currentTargetWaypoint++;
        
        // Speed drops by one offset per waypoint, so non-giants slow down as they advance.
        if (!giant) speed -= speedOffset;
        
        if (LODOn && (currentTargetWaypoint >= LODSwitchWaypoint))
            {
            if (giant)
                {
                // Copying the walk time lets the new model continue the stride instead of
                // restarting it. Giants use the "WalkB" clip.
                LODLevels[1].animation["WalkB"].time = LODLevels[0].animation["WalkB"].time;
                }
            else
                {
                LODLevels[1].animation["Walk"].time = LODLevels[0].animation["Walk"].time;
                }
                //is currently giant and swaps to giantLOD. If made normal, will need two different LODLevels based on whether or not giant, also another conditional in DIE would be needed.
            SwitchToLOD(1);
            
            LODOn = false;
            }
                 
        //i.e., if not player yet...
        if (currentTargetWaypoint < dynWaypoints.Length)
            {   
             
           transform.LookAt(dynWaypoints[currentTargetWaypoint]);
                
            vForward = transform.forward;
            }
        else  
            {
            // A non-giant stays in place with arrived set. A giant that finishes its route is
            // removed and no longer counted alive.
            arrived = true;
            
            if (giant)
                {
                if (giant)
                    {
                    GC.giantsAlive--;
                    }
                
                Destroy(gameObject);
                }        
            }
            
        // Blocked enemies are only released while this one is free to move. The list is then
        // emptied so they are not released twice.
        if (!arrived && !dead && !stunned && !waiting && inTheWayOf.Length > 0)
            {
            foreach (GameObject blocked in inTheWayOf)
                {
                if (blocked) blocked.SendMessage("Continue", SendMessageOptions.DontRequireReceiver);
                }
            inTheWayOf = new GameObject[0];
            }
        }
    }
    
    public IEnumerator CheckForWaypoint()
        {
        while(!arrived && !dead)               
            {
            yield return new WaitForSeconds(waypointCheckFrequency);
            
            // Only z is compared, so progress is measured along +z. With a waypoint at z 40 and
            // offset 1, the enemy advances once z reaches 39.
            if (transform.position.z >= dynWaypoints[currentTargetWaypoint].z - targetOffset)
                {
                NextWaypoint();
                }
            }
        }
    
    void Update()
        {
        if (!arrived && !waiting && !dead && !stunned)
            {
            // The factor of ten scales speed to units per second.
            transform.position = transform.position + (vForward * speed * Time.deltaTime * 10);
            }
        else
            {
            transform.position = transform.position + (vForward * Time.deltaTime * 0.00001f);
            }
        }
    
    public IEnumerator Attack()
        {
        
        arrived = true;
        
          // While ammo slot 11 is loaded, an enemy that reaches the avatar is killed at once. -800
          // health always leads to Die(1).
          if (GC.WeaponController.ammoClip[11] > 0)
            {
            GC.avatar.UnicornKill();
            ModifyHealthBy(-800);
            }
        else
        {
            yield return ChooseAttackSound();
            
             // Runs until the object is destroyed. Dead, stunned or burning enemies skip the
             // damage but keep looping.
             while (true)
            {
                yield return new WaitForSeconds(attackRate);
                
                if (!dead && !stunned && !burning)
                    {
                    GC.avatar.Hurt(attackStrength);
                    ChooseAttackSound();
                    }
                else
                    {
                    audio.loop = false;
                    }
        
            }
            } 

    }
    
    public bool ChooseAttackSound()
        {
        //use AudioController class
        if (AudioController.on)
            {
            // Attack growls play slightly louder than the controller's volume.
            audio.volume = AudioController.audio.volume * 1.1f;        
            
            AudioClip oldClip = audio.clip;
            
            // Thresholds are checked from highest to lowest, so a healthier avatar hears sounds[4]
            // and a dying one hears sounds[7]. sounds therefore needs at least eight clips.
            if (GC.avatar.health >= GC.avatar.healthLevels[3])
                audio.clip = sounds[4];
            else if (GC.avatar.health >= GC.avatar.healthLevels[2])
                audio.clip = sounds[5]; 
            else if (GC.avatar.health >= GC.avatar.healthLevels[1])
                audio.clip = sounds[6];
            else
                audio.clip = sounds[7];
        

            //does it really make sense to replay the intro sound during growling? 
            //Answer: Yes because the intro sound is important to the flow and wouldn't be heard much, perhaps should only be played at high health state.
            //Update: Actually this is problematic, since it upsets the looping of the higher states, so it just ends up being a lot of re-casting of the same sound.
            if (audio.clip != oldClip)
            {
            // Playback only restarts when the clip changes, so a looping growl continues while the
            // health band stays the same.
            audio.loop = true;
            audio.Play();
            }
            }
        else if (audio.isPlaying) audio.Stop();
            
        return true;
        
        }
        
    public void Wait()
        {
        waiting = true;
        print("waiting!");
        }        
    
    public IEnumerator Continue()
        {
        if (!continueMessagesSent)
            {
            continueMessagesSent = true;
            
            waiting = false;
            
            print("continuing!");
            
           
            // Releases blocked enemies one by one, 0.6 seconds apart. The length is checked again
            // because the list can be replaced during a wait.
            if (inTheWayOf.Length > 0)
                {
                for (int k = 0; k<inTheWayOf.Length; k++)
                    {
                    yield return new WaitForSeconds(0.6f);
                    
                    if (k < inTheWayOf.Length && inTheWayOf[k])inTheWayOf[k].SendMessage("Continue", SendMessageOptions.DontRequireReceiver);
                    }
                }
            inTheWayOf = new GameObject[0];            
        
        continueMessagesSent = false;
            }
        }
    
    public void ContinueNoMatterWhat()
        {        
        // Clears the arrival stop, so an enemy halted by Attack or the end of its path walks
        // again.
        arrived = false;
        
        //for optimisation when Shade has to push aside extra monsters on top of him
        StartCoroutine(Continue());
        
        }
    
    public void YoureBlockingMe(EnemyController nme)
        {
        print("I'm blocking " + nme.gameObject.name);
        
        // The array grows by one for each call and is not checked for duplicates, so one enemy
        // added twice gets Continue twice.
        GameObject[] x = new GameObject[inTheWayOf.Length + 1];
            
            for (int i = 0; i < inTheWayOf.Length; i++)
                {
                x[i] = inTheWayOf[i];
                }
            
            x[inTheWayOf.Length] = nme.gameObject;
            
            inTheWayOf = x;     
        }

    public IEnumerator StopSound(float sec)
        {
        // The current clip finishes its pass instead of looping, and is then cut off after sec
        // seconds.
        audio.loop = false;
        
        yield return new WaitForSeconds (sec);
            
        audio.Stop();
        }
    
    public void ModifyHealthBy(int amount)
    {
        
    // Damage to a dead enemy is ignored, so Die runs only once from here.
    if (!dead)
        {
        health += amount;
        
        //bring on da custom cut scene
        if (giant && !giantAngry)
            {
            // Any first change in health angers a giant, even a positive amount.
            giantAngry = true;
            
            // The sideways walk's waypoint check ends, and the walk to the player starts at its
            // first waypoint.
            StopAllCoroutines();
            currentTargetWaypoint = -1;
            StartCoroutine(StartUp());
            
            // The angered giant now counts as a regular spawned enemy.
            GC.numEnemies++;
            GC.numSpawned++;
            }
        
        // Hurt sound 0 is for hits of 100 or more, 2 for fatal hits and 1 for other hits. From
        // health 100, a hit of -120 plays sound 0 and gives Die(2), while -300 gives Die(1).
        if (amount <= -100)
        StartCoroutine(Hurt(0));
        else if (health <= 0)
        StartCoroutine(Hurt(2));
        else
        StartCoroutine(Hurt(1));
        
        if (health <= 0 && !dead)
            {      
            if (amount < -110 && health > -50) 
                StartCoroutine(Die(2));
            else
                StartCoroutine(Die(1));
            }
        }
    }
    
    public IEnumerator Hurt(int id)
        {
        if (AudioController.on)
            {
            audio.volume = AudioController.audio.volume;
        
            //cludgy way to have the hurt sound play a fraction of a second later so we don't have two sounds on at once
            yield return new WaitForSeconds (0.12f);
        
            // The ground-hit clip sounds[3] only follows sound 0 or 2 when the enemy is dead.
            audio.PlayOneShot(sounds[id]);
      
            if (health <= 0)//if id is either attack or bash
                 if (id == 0 || id ==2)
                    {
                    yield return new WaitForSeconds (deathGroundHitSoundWaitTime);
                    
                    audio.PlayOneShot(sounds[3]);
    
                    }
            }
        }
        
    public IEnumerator Stun(float sqrDistance)
    {
    stunned = true;
    
    float waitTimer = 0;
    
    
    // Larger squared distances usually mean shorter stuns. At 7000 the stun lasts 11.5 seconds,
    // and at 500 or below the wait is zero, so the stun lasts about a frame.
    if (sqrDistance > 50000)
        waitTimer = 999;
    else if (sqrDistance > 20000)
        waitTimer = 9;
    else if (sqrDistance > 10000)
        waitTimer = 10;
    else if (sqrDistance > 5000)
        waitTimer = 11.5f;
    else if (sqrDistance > 1000)
        waitTimer = 13;
    else if (sqrDistance > 500)
        waitTimer = 15.5f;
    
    yield return new WaitForSeconds (waitTimer);
    
    stunned = false;
    }
    
    public IEnumerator Pop(float sqrDistance)
        {
        stunned = true;
        
        yield return new WaitForSeconds (1);
        
        // The random extra delay staggers enemies popped at the same moment.
        float waitTime = Random.Range(0.02f,0.6f);
        
        yield return new WaitForSeconds (waitTime);
        
        GC.numHeadshots++;
        GC.numHits++;
        
        StartCoroutine(Die(2));
        
        // The offset raises the spawn point 10 units and moves it 1 back in z: (3, 0, 20) becomes
        // (3, 10, 19).
        SpillBlood(transform.localPosition - new Vector3(0, -10, 1));
    }

    public void SpillBlood(Vector3 hitNormal, int pId)
        {
        // Blood only appears with particles on and once the enemy is past waypoint
        // GC.bloodDistance. The prefab at pId must exist even in the Zombie case.
        if (bloodParticlePrefab[pId] && GC.particlesOn && currentTargetWaypoint > GC.bloodDistance)
            {
            if (PlayerPrefs.GetInt("Zombie") != 1)
                Instantiate(bloodParticlePrefab[pId], hitNormal, Quaternion.identity);
            else 
                //always the second one in the case of the Zombie script 
                Instantiate(bloodParticlePrefab[1], hitNormal, Quaternion.identity);       
            }
        }
    
    public void SpillBlood(Vector3 hitNormal)
        {
        SpillBlood(hitNormal, 0);
        }    
        
    public IEnumerator Die(int anim)
      {
          int id = 1;
      // Destroy takes effect only at the end of the frame, so a death with anim 0 still sets dead
      // and reports the kill below.
      if (anim == 0)
          Destroy(gameObject);
      
      //if we didn't just destroy self
      if (!dead)
          {         
          dead = true;
          
                      
          audio.Stop();
          
          // Collision item 0 always goes at once. Anim 1 removes the rest at once, while anim 2
          // keeps them until its animation ends.
          Destroy(collisionItems[0]);
          
          if (anim == 1)
              {
              for (int i = 0; i < collisionItems.Length; i++)
                  {
                  Destroy(collisionItems[i]);
                  }
              }
          
          if (speedbear)
              {
              id = 2;
              }

          if (giant)
              {
              // The kill id passed to GC is 10 for giants, 2 for speedbears and 1 otherwise; the
              // giant check wins over the speedbear one.
              id = 10;
              // A giant is counted among the enemies once angered; one that dies before that
              // (burnt or popped) is counted here, as its kill takes one off the count.
              if (!giantAngry) GC.numEnemies++;
              }
          
          GC.KillEnemy(id);
          
          
        if (giant)
            {
            GC.giantsAlive--;
            }
        
        if (anim > 0)
            {
            if (giant)
                {
                deathGroundHitSoundWaitTime = animDeathGroundHitSoundWaitTime[0];
                
                LODLevels[currentLODLevel].animation[animDeath[0]].wrapMode = WrapMode.Once;
                LODLevels[currentLODLevel].animation.Play(animDeath[0]);
                }
            else
                {
                if (anim == 2 && animDeath[1] != string.Empty)
                    {
                    deathGroundHitSoundWaitTime = animDeathGroundHitSoundWaitTime[1];
                    
                    
                    LODLevels[currentLODLevel].animation[animDeath[1]].wrapMode = WrapMode.Once;
                    LODLevels[currentLODLevel].animation.Play(animDeath[1]);
                    
                    }
                else
                    {
                    // Index 1 is remapped to 0, so with three names the choice falls on 0 in two
                    // cases of three and on 2 in the other.
                    int rand = Random.Range(0, animDeath.Length);
                    if (rand == 1) rand = 0;
                    
                    deathGroundHitSoundWaitTime = animDeathGroundHitSoundWaitTime[rand];
                    
                    LODLevels[currentLODLevel].animation[animDeath[rand]].wrapMode = WrapMode.Once;
                    LODLevels[currentLODLevel].animation.Play(animDeath[rand]);

                    }
                
                
                }
            
            // The wait uses the default clip of the model plus one second, not the length of the
            // death clip.
            yield return new WaitForSeconds(LODLevels[currentLODLevel].animation.clip.length + 1);
            }
            
                
        if (anim == 2)
            {
            for (int j = 0; j < collisionItems.Length; j++)
                {
                Destroy(collisionItems[j]);
                }
            }
            
            //smth so that enemy can get more waypoints if not already passed
            if (inTheWayOf.Length > 0)
                {
                for (int h = 0; h<inTheWayOf.Length; h++)
                    {
                    if (inTheWayOf[h])inTheWayOf[h].SendMessage("Continue", SendMessageOptions.DontRequireReceiver);
                    }
                inTheWayOf = new GameObject[0];            
            

                }
                        
        // Dissolve particles only appear past waypoint GC.dissolveDistance.
        if (dissolveParticlePrefab && GC.particlesOn && currentTargetWaypoint > GC.dissolveDistance)
             Instantiate(dissolveParticlePrefab, transform.position, Quaternion.identity);
    
        if (enableDissolve)
            {        
            // Step i lowers the body by 0.01 * i, so forty steps sink it 7.8 units over about two
            // seconds.
            for (int i = 0; i < 40; i++)
                {
                float newHeight = transform.position.y - (0.01f * i);                       
                transform.position = new Vector3(transform.position.x, newHeight, transform.position.z);
                yield return new WaitForSeconds(0.05f);
                }
            }

        SelfDestruct();
        }
        }
    
    public void Die()
        {
        // Takes the ordinary death path, where all collision items go at once.
        StartCoroutine(Die(1));
        }
    
    public void SelfDestruct()
        {
        
        Destroy(gameObject);
        
        }
        
    public void PlayWalk()
    {
    
    // Loops the walk clip on the current detail model.
    LODLevels[currentLODLevel].animation[animWalk].wrapMode = WrapMode.Loop;
    LODLevels[currentLODLevel].animation.Play(animWalk);
    
    }
    
    public void OnDrawGizmos() {
       Gizmos.color = Color.white;
       
       // Marks each waypoint and links it to the one before, tracing the path in the editor.
       for(int i = 0; i < dynWaypoints.Length; i++){
       
    
       Gizmos.DrawIcon(dynWaypoints[i],"littleCross.psd");
          
       if(i > 0) {
           Gizmos.DrawLine(dynWaypoints[i],dynWaypoints[(i-1)]);
          }
      }

       }
}
