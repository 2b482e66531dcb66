/*
 * Base boss component that holds a health pool starting at 1000 and a dead flag, and declares
 * empty virtual hooks for each boss subclass to fill in. ModifyHealthBy changes health only while
 * the boss is alive. The first change that takes health to zero or below marks the boss dead and
 * broadcasts SelfDestruct through nmeGroup's hierarchy.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BOSS : UnityEngine.MonoBehaviour
{
    public bool dead;
    public int health;
    public AvatarController avatar;
    public UnityEngine.Transform nmeGroup;
    public WeaponController WeaponController;
    public BOSS() => health = 1000;
    public virtual System.Collections.IEnumerator StartBossBattle()
    {
        // Waits one frame, then ends.
        yield return null;
    }

    public virtual void ModifyHealthBy(int amount)
    {
        if (!dead)
        {
            health += amount;
            // Example: at 30 health a change of -50 leaves -20, so the boss dies and later changes
            // are ignored.
            if (health <= 0)
            {
                dead = true;
                UnityEngine.MonoBehaviour.print("BOSS now dead!");
                // DontRequireReceiver lets objects with no SelfDestruct handler ignore the
                // broadcast.
                nmeGroup.BroadcastMessage("SelfDestruct", UnityEngine.SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public virtual void Main()
    {
    }

    // The bosses override these; a boss that lacks one does nothing there.
    public virtual void Start() { }
    public virtual void Update() { }
    public virtual void OnDrawGizmosSelected() { }
    public virtual void HurtPlayer() { }
    public virtual void HurtPlayer(int hurter) { }
    public virtual System.Collections.IEnumerator StartUpBoss(int bID) { yield break; }
    public virtual System.Collections.IEnumerator PopUp(int id) { yield break; }
    public virtual void Darken() { }
    public virtual System.Collections.IEnumerator Jump() { yield break; }
    public virtual System.Collections.IEnumerator Toss(float sec) { yield break; }
    public virtual System.Collections.IEnumerator Toss2(float sec) { yield break; }
    public virtual void StartUpHuggable() { }
    public virtual System.Collections.IEnumerator LaunchWave(float spawnRate, int launchCount) { yield break; }
    public virtual void SwitchState(int newState) { }
    public virtual void LaunchUnicorn() { }
    public virtual void DamageAnim() { }
    public virtual void SpawnZombie() { }
}
