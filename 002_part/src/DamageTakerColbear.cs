/*
 * Applies boss damage when this part is struck by a laser. LaserHit starts a coroutine that, while
 * the part is armed (on) or alwaysOn is set, lowers bossScript's health by an amount picked from
 * GC.difficulty and plays the configured boss and level animations and sound. The coroutine then
 * disarms the part and clears hitCounter two seconds later. Start fills GC from the object tagged
 * "Finish" when none was assigned. Every other entry point, including trigger and particle
 * collisions, goes through the two-argument Hit.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class DamageTakerColbear : MonoBehaviour
{
    public bool on;
    public bool alwaysOn;
    public int hitCounter;
    public int maxHits = 1;
    public GameController GC;
    public GameObject particlePrefab;
    public BOSSColbear bossScript;
    public string hitAnimation;
    public string levelHitAnimation;
    public int hitSound = -1;
    /// <summary>
    /// Time of the last spawned particle; only the particle throttle reads it.
    /// </summary>
    internal float lastTimeHit;
    public float particleTimeOffset = 0.4f;

    public void Start()
    {
        bool flag = GC;
        if (flag) { } else
        {
            GameObject gameObject = GameObject.FindWithTag("Finish");
            GC = (GameController) gameObject.GetComponent("GameController");
        }
    }

    public void Hit(Vector3 hitNormal)
    {
        Hit(hitNormal, 0);
    }

    public void Hit(Vector3 hitNormal, int bloodParticleId)
    {
    }

    public void LaserHit(Vector3 hitNormal)
    {
        // The iterator only runs when handed to StartCoroutine_Auto; calling it directly would do
        // nothing.
        StartCoroutine_Auto(LaserHit(hitNormal, 0));
    }

    public System.Collections.IEnumerator LaserHit(Vector3 hitNormal, int bloodParticleId)
    {
        bool flag = on || alwaysOn;
        if (flag)
        {
            MonoBehaviour.print("Colbear HIT!");
            // hitCounter is checked before it is raised, so with maxHits 1 and alwaysOn, hits at
            // counts 0 and 1 both pass and a third within the two-second window is refused.
            bool flag2 = hitCounter <= maxHits;
            if (flag2)
            {
                checked { hitCounter += 1; }
                checked { GC.numHits += 1; }
                // Difficulty 0 takes 100 health, 2 takes 40, and any other value takes 65.
                bool flag3 = GC.difficulty == 0;
                if (flag3)
                {
                    bossScript.ModifyHealthBy(-100);
                } else
                {
                    bool flag4 = GC.difficulty == 2;
                    if (flag4)
                    {
                        bossScript.ModifyHealthBy(-40);
                    } else
                    {
                        bossScript.ModifyHealthBy(-65);
                    }
                }

                bool flag5 = hitAnimation != string.Empty;
                if (flag5)
                {
                    bossScript.boss.animation.Play(hitAnimation);
                }

                bool flag6 = levelHitAnimation != string.Empty;
                if (flag6)
                {
                    bossScript.level.animation.Play(levelHitAnimation);
                }

                bool flag7 = hitSound >= 0;
                if (flag7)
                {
                    bossScript.AC.PlayBackgroundSound(hitSound);
                }

                // Clearing on makes later laser hits skip damage until something re-arms the part,
                // unless alwaysOn is set.
                on = false;
                yield return new WaitForSeconds(2.0f);
                hitCounter = 0;
            }
        }

        // Runs for every laser hit, armed or not; when damage was dealt it comes only after the
        // two-second wait.
        bool flag8 = particlePrefab;
        if (flag8)
        {
            // Spawns nothing if the last particle appeared less than particleTimeOffset seconds
            // ago.
            bool flag9 = Time.time - lastTimeHit <= particleTimeOffset;
            if (!flag9)
            {
                Instantiate(particlePrefab, hitNormal, Quaternion.identity);
                lastTimeHit = Time.time;
            }
        }
    }

    public void CrossbowHit(Vector3 hitNormal)
    {
        Hit(hitNormal, 0);
    }

    public void SlingShotHit(Vector3 hitNormal)
    {
        Hit(hitNormal, 1);
    }

    public void Hurt(int val)
    {
    }

    public void Die()
    {
        Destroy(transform.parent.gameObject);
    }

    public void OnTriggerEnter(Collider other)
    {
        bool flag = other.CompareTag("Damage");
        if (flag)
        {
            Hit(transform.position - new Vector3(0, 0, 1));
        } else
        {
            bool flag2 = other.CompareTag("Flame");
            if (flag2)
            {
                Hit(transform.position - new Vector3(0, 0, 1));
            }
        }
    }

    public void OnParticleCollision(GameObject other)
    {
        Hit(transform.position - new Vector3(0, 0, 1));
    }
}
