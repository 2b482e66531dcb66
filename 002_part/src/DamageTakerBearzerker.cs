/*
 * Turns sling shot hits on the Bearzerker boss into health loss scaled by difficulty: 130 on
 * difficulty 0, 80 on difficulty 2 and 100 otherwise. Only the first maxHits hits add 10 to
 * GC.numHits and, when particles are on, spawn a particle 15 units further along z.
 */
using UnityEngine;

[System.Serializable]
public class DamageTakerBearzerker : MonoBehaviour {
  public int hitCounter;
  public int maxHits = 8;
  public GameController GC;
  public GameObject particlePrefab;
  public BOSS boss;

  public virtual void Start() {
    if (!GC) {
      GameObject GameControllerObject = GameObject.FindWithTag("Finish");
      GC = (GameController)GameControllerObject.GetComponent("GameController");
    }
  }

  public virtual void SlingShotHit(Vector3 hitNormal) {
    print("SlingShotHit on Boss Bearzerker!");
    hitCounter++;
    if (hitCounter <= maxHits) {
      if (((bool)particlePrefab && GC.particlesOn)) {
        print("PARTICLES!");
        Instantiate(particlePrefab, hitNormal - new Vector3(0, 0, -15), Quaternion.identity);
      }
      GC.numHits += 10;
    }
    // Damage still applies after maxHits is passed.
    if (GC.difficulty == 0) {
      boss.ModifyHealthBy(-130);
    } else if (GC.difficulty == 2) {
      boss.ModifyHealthBy(-80);
    } else {
      boss.ModifyHealthBy(-100);
    }
  }

  public virtual void Main() {
  }
}
