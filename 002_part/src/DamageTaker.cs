/*
 * Passes hits from weapons, triggers and particles on one enemy part to its parent
 * EnemyController. Each hit lowers parent health, spills blood, updates hit and headshot counts on
 * the parent's GC and briefly freezes the enemy. Trigger contacts also handle blocking, ignition
 * and starting attacks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DamageTaker : MonoBehaviour {
  public EnemyController myParent;
  public int shotAmount = 50;
  public int bearzookaShotAmount = 500;
  public bool head;
  private bool hitByCrossbow;
  public int hitCounter;
  public int maxHits = 1;

  public virtual void Hit(Vector3 hitNormal) {
    // Both Hit and LaserHit use blood particle 0; the coroutine's damage runs at once, before its
    // first yield.
    StartCoroutine(Hit(hitNormal, 0));
  }

  public virtual IEnumerator Hit(Vector3 hitNormal, int bloodParticleId) {
    myParent.ModifyHealthBy(0 - shotAmount);
    hitCounter++;
    // hitCounter counts every hit, but stats and blood follow only the first maxHits; with the
    // default of 1, only the first hit counts.
    if (hitCounter <= maxHits) {
      myParent.SpillBlood(hitNormal, bloodParticleId);
      if (head) {
        myParent.GC.numHeadshots++;
      }
      {
        myParent.GC.numHits++;
      }
    }
    // Non-giant enemies freeze for one second. The saved speed is restored only if the enemy is
    // still alive. A hit while already frozen leaves the restore to the hit that froze it.
    if (!myParent.giant && myParent.speed != 0) {
      float tempSpeed = myParent.speed;
      myParent.speed = 0;
      yield return new WaitForSeconds(1f);
      if (!myParent.dead) {
        myParent.speed = tempSpeed;
      }
    }
  }

  public virtual void LaserHit(Vector3 hitNormal) {
    StartCoroutine(Hit(hitNormal, 0));
  }

  public virtual IEnumerator CrossbowHit(Vector3 hitNormal) {
    myParent.ModifyHealthBy(-200);
    myParent.SpillBlood(hitNormal);
    // hitByCrossbow limits crossbow stats to one count per part, while the 200 damage applies on
    // each call.
    if ((head && !hitByCrossbow)) {
      myParent.GC.numHeadshots++;
    }
    if (!hitByCrossbow) {
      myParent.GC.numHits++;
      hitByCrossbow = true;
    }
    // A hit while already frozen leaves the restore to the hit that froze it.
    if (myParent.speed == 0) yield break;
    float tempSpeed = myParent.speed;
    myParent.speed = 0;
    yield return new WaitForSeconds(1f);
    if (!myParent.dead) {
      myParent.speed = tempSpeed;
    }
  }

  public virtual void SlingShotHit(Vector3 hitNormal) {
    if (head) {
      myParent.ModifyHealthBy(shotAmount);
      // Adds a WeaponSlingShotEffect linked to the WeaponController on the object tagged Weapon,
      // then runs the usual hit with blood particle 1.
      WeaponSlingShotEffect effect = (WeaponSlingShotEffect)myParent.gameObject.AddComponent(typeof(WeaponSlingShotEffect));
      GameObject WeaponHolder = GameObject.FindWithTag("Weapon");
      effect.WeaponController = (WeaponController)WeaponHolder.GetComponent("WeaponController");
      effect.EC = myParent;
      effect.head = this;
      effect.StartEffect();
      StartCoroutine(Hit(hitNormal, 1));
    }
  }

  public virtual void OnTriggerEnter(Collider other) {
    if (other.CompareTag("Damage")) {
      myParent.ModifyHealthBy(0 - bearzookaShotAmount);
      // Blood spawns at the parent's local position plus (0, 10, -1); for example (2, 0, 5) gives
      // (2, 10, 4).
      myParent.SpillBlood(myParent.transform.localPosition - new Vector3(0, -10, 1));
      myParent.GC.numHits++;
    } else if (other.CompareTag("Stopper")) {
      if (!myParent.giant) {
        // Giants ignore stoppers; other enemies wait and report themselves to the stopper's
        // parent.
        myParent.Wait();
        other.transform.parent.SendMessage("YoureBlockingMe", myParent);
      }
    } else if (other.CompareTag("Flame")) {
      // burning is set before the effect starts, so later flames add no second BurnToDeath.
      if (!myParent.burning) {
        BurnToDeath burn = (BurnToDeath)myParent.gameObject.AddComponent("BurnToDeath");
        myParent.burning = true;
        burn.EC = myParent;
        burn.StartCoroutine(burn.StartEffect());
      }
    } else {
      // Any collider not tagged Damage, Stopper or Flame starts an attack.
      myParent.StartCoroutine(myParent.Attack());
    }
  }

  public virtual void OnParticleCollision(GameObject other) {
    if (!myParent.burning) {
      BurnToDeath burn = (BurnToDeath)myParent.gameObject.AddComponent("BurnToDeath");
      myParent.burning = true;
      burn.EC = myParent;
      burn.StartCoroutine(burn.StartEffect());
    }
  }

  public virtual void Main() {
  }
}
