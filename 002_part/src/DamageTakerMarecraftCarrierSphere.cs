/*
 * Lets hits on the carrier's sphere, or on the carrier itself when isSphere is false, wear down
 * boss's health by an amount set by GC.difficulty. Each hit runs as a coroutine that spawns
 * particlePrefab, applies the damage and plays sound 0 on AC at most once every two seconds. A
 * sphere then recomputes its opacity from the boss's remaining health, flashes brighter for one
 * frame and is destroyed once health falls under 500. A non-sphere part instead sometimes tells
 * the boss to play DamageAnim.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class DamageTakerMarecraftCarrierSphere : MonoBehaviour
{
    public GameController GC;
    public GameObject particlePrefab;
    public float sphereStrength = 0.5f;
    public bool isSphere = true;
    public AudioController AC;
    public BOSS boss;
    /// <summary>
    /// Starts at 0, so no sound plays for hits in the first two seconds after the game starts.
    /// </summary>
    public float lastTimeSoundWasPlayed;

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
        StartCoroutine_Auto(Hit(hitNormal, 0));
    }

    public System.Collections.IEnumerator Hit(Vector3 hitNormal, int bloodParticleId)
    {
        bool flag = particlePrefab;
        if (flag)
        {
            Instantiate(particlePrefab, hitNormal, Quaternion.identity);
        }

        // Difficulty 0 removes 4 health, 2 removes 2, and any other value removes 3.
        bool flag2 = GC.difficulty == 0;
        if (flag2)
        {
            boss.ModifyHealthBy(-4);
        } else
        {
            bool flag3 = GC.difficulty == 2;
            if (flag3)
            {
                boss.ModifyHealthBy(-2);
            } else
            {
                boss.ModifyHealthBy(-3);
            }
        }

        bool flag4 = AC;
        if (flag4)
        {
            bool flag5 = Time.time - lastTimeSoundWasPlayed <= 2.0f;
            if (!flag5)
            {
                AC.PlaySound(0);
                lastTimeSoundWasPlayed = Time.time;
            }
        }

        bool flag6 = !isSphere;
        if (flag6)
        {
            // Range with int arguments excludes the upper bound, giving 1 to 99, so 9 of 99 values
            // (91 to 99) trigger the animation.
            bool flag7 = UnityEngine.Random.Range(1, 100) > 90;
            if (flag7)
            {
                boss.SendMessage("DamageAnim");
            }
        } else
        {
            // Health 800 gives 0.8 - 0.5 = 0.3; health below 500 gives a negative value, which is
            // clamped to 0 and removes the sphere.
            sphereStrength = boss.health * 0.001f - 0.5f;
            bool flag8 = !(sphereStrength >= 0);
            if (flag8)
            {
                sphereStrength = 0;
                Destroy(gameObject);
            }

            renderer.material.color = new Color(1.0f, 1.0f, 1.0f, sphereStrength + 0.2f);
            // The colour is made 0.2 more opaque for a single frame, then drops back to the
            // strength value.
            yield return null;
            renderer.material.color = new Color(1.0f, 1.0f, 1.0f, sphereStrength);
        }
    }

    public void LaserHit(Vector3 hitNormal)
    {
    }

    public void CrossbowHit(Vector3 hitNormal)
    {
        StartCoroutine_Auto(Hit(hitNormal, 0));
    }

    public void SlingShotHit(Vector3 hitNormal)
    {
        StartCoroutine_Auto(Hit(hitNormal, 1));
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
