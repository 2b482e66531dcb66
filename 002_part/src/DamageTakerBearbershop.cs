/*
 * Handles hits on one part of a multi-part boss, chosen by id, which indexes the parallel per-part
 * arrays of bossScript. A hit counts only while that part is up; it records stats and starts Hurt
 * with damage set by difficulty. Hurt lowers the part's health and the boss total, then either
 * plays an injury and lowers the part, which blocks further hits, or plays the death animation and
 * finally sets bossDeathConfirmed. Crossbow and particle hits have their own caps, which reset
 * during the injury sequence.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DamageTakerBearbershop : MonoBehaviour {
  public int hitCounter;
  public int maxHits = 20;
  public int particleHitCounter;
  public int maxParticleHits = 2;
  public int crossbowHitCounter;
  public int maxCrossbowHits = 4;
  public GameController GC;
  public GameObject particlePrefab;
  public BOSSBearbershop bossScript;
  public int id = -1;
  public bool dead;
  public bool up;

  public virtual void Start() {
    if (!GC) {
      GameObject GameControllerObject = GameObject.FindWithTag("Finish");
      GC = (GameController)GameControllerObject.GetComponent("GameController");
    }
    // id indexes bossScript's arrays in Hit and Hurt, so the default of -1 must be replaced.
    if (id < 0) {
      print("WARNING! - ID MISSING!");
    }
  }

  public virtual void Hit(Vector3 hitNormal) {
    Hit(hitNormal, 0);
  }

  public virtual void Hit(Vector3 hitNormal, int bloodParticleId) {
    // hitCounter is never reset here, so with maxHits at 20 the part takes at most 21 hits.
    if ((hitCounter <= maxHits && bossScript.bossUp[id])) {
      hitCounter++;
      if (particlePrefab) {
        Instantiate(particlePrefab, hitNormal, Quaternion.identity);
      }
      GC.numHits++;
      // Difficulty 0 deals 30, difficulty 2 deals 15 and any other value deals 25.
      if (GC.difficulty == 0) {
        StartCoroutine(Hurt(30));
      } else if (GC.difficulty == 2) {
        StartCoroutine(Hurt(15));
      } else {
        StartCoroutine(Hurt(25));
      }
    }
  }

  public virtual void LaserHit(Vector3 hitNormal) {
    Hit(hitNormal, 0);
  }

  public virtual void CrossbowHit(Vector3 hitNormal) {
    crossbowHitCounter++;
    if (crossbowHitCounter < maxCrossbowHits) {
      Hit(hitNormal, 0);
    }
  }

  public virtual void SlingShotHit(Vector3 hitNormal) {
    Hit(hitNormal, 1);
  }

  public virtual IEnumerator Hurt(int val) {
    if (bossScript.bHealth[id] > 0) {
      bossScript.bossHit[id] = true;
      bossScript.bHealth[id] = bossScript.bHealth[id] - val;
      // Overshoot is trimmed so the boss total only loses what the part had: health 10 and a hit
      // of 25 give -15, which sets val to 10.
      if (bossScript.bHealth[id] < 0) {
        val = (int)(val + bossScript.bHealth[id]);
      }
      bossScript.ModifyHealthBy(0 - val);
      bossScript.boss[id].audio.Stop();
      if (bossScript.bossParticles[id]) {
        bossScript.bossParticles[id].emit = false;
      }
      yield return null;
      if (bossScript.bHealth[id] > 0) {
        bossScript.boss[id].animation.Stop();
        if ((bossScript.bossUp[id] && !bossScript.bossDead[id])) {
          bossScript.boss[id].animation.Play(bossScript.animInjury);
        }
        bossScript.bossAC[id].PlaySound(2);
        yield return new WaitForSeconds(.5f);
        // The crossbow cap resets half a second after an injury, so with the default of 4, up to
        // three crossbow hits count per cycle.
        crossbowHitCounter = 0;
        if ((bossScript.bossUp[id] && !bossScript.bossDead[id])) {
          // Lowering bossUp makes Hit ignore further shots until it is raised again.
          bossScript.bossUp[id] = false;
          bossScript.boss[id].animation.Stop();
          yield return null;
          if (!bossScript.bossDead[id]) {
            bossScript.boss[id].animation.Play(bossScript.animHoleDown);
            yield return new WaitForSeconds(1f);
            particleHitCounter = 0;
          }
        }
      } else {
        bossScript.bossDead[id] = true;
        bossScript.bossUp[id] = false;
        bossScript.boss[id].animation.Stop();
        yield return null;
        print("Play Bearbershopt-guy Death animation");
        bossScript.boss[id].animation.Play(bossScript.animDeath);
        bossScript.bossAC[id].PlaySound(4);
        yield return new WaitForSeconds(.3f);
        if (!bossScript.boss[id].animation.IsPlaying(bossScript.animDeath)) {
          print("Why the hell am I not playing the Bearbershopt-guy Death animation?! Do it now!");
          bossScript.boss[id].animation.Play(bossScript.animDeath);
          bossScript.bossAC[id].PlaySound(4);
        }
        // Adds the clip length minus 0.1 to the 0.3 already waited, so a 2 s clip confirms death
        // 2.2 s after the animation started.
        yield return new WaitForSeconds(bossScript.boss[id].animation.clip.length - .3f + .2f);
        bossScript.bossDeathConfirmed[id] = true;
      }
    }
  }

  public void Die() {
    Destroy(transform.parent.gameObject);
  }

  public virtual void OnTriggerEnter(Collider other) {
    if (other.CompareTag("Damage")) {
      Hit(transform.position - new Vector3(0, 0, 1));
    } else if (other.CompareTag("Flame")) {
      Hit(transform.position - new Vector3(0, 0, 1));
    }
  }

  public virtual void OnParticleCollision(GameObject other) {
    particleHitCounter++;
    // With maxParticleHits at 2, only the first particle collision counts until the part goes
    // down.
    if (particleHitCounter < maxParticleHits) {
      Hit(transform.position - new Vector3(0, 0, 1));
    }
  }

  public virtual void Main() {
  }
}
