/*
 * Makes a projectile that is destroyed by its first accepted hit. Each laser, crossbow or generic
 * hit, "Damage" or "Flame" trigger, or particle collision raises hitCounter, and while it is
 * within maxHits the code spawns particlePrefab, adds one to GC.numHits and destroys the parent
 * object. Start looks up GC through the object tagged "Finish" if it is unset.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class DamageTakerHuggableProjectile : MonoBehaviour
{
    public int hitCounter;
    public int maxHits = 1;
    public GameController GC;
    public GameObject particlePrefab;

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
        // Counting before the test means a first hit with maxHits 1 reaches 1 and passes; later
        // hits in the same frame, before Destroy takes effect, reach 2 and are dropped.
        checked { hitCounter += 1; }
        bool flag = hitCounter <= maxHits;
        if (flag)
        {
            bool flag2 = particlePrefab;
            if (flag2)
            {
                Instantiate(particlePrefab, hitNormal, Quaternion.identity);
            }

            checked { GC.numHits += 1; }
            Die();
        }
    }

    public void LaserHit(Vector3 hitNormal)
    {
        Hit(hitNormal, 0);
    }

    public void CrossbowHit(Vector3 hitNormal)
    {
        Hit(hitNormal, 0);
    }

    public void SlingShotHit(Vector3 hitNormal)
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
            Hit(transform.localPosition - new Vector3(0, -10, 1));
        } else
        {
            bool flag2 = other.CompareTag("Flame");
            if (flag2)
            {
                Hit(transform.localPosition - new Vector3(0, -10, 1));
            }
        }
    }

    public void OnParticleCollision(GameObject other)
    {
        Hit(transform.localPosition - new Vector3(0, -10, 1));
    }
}
