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
        yield return null;
    }

    public virtual void ModifyHealthBy(int amount)
    {
        // Ignored once dead, so minions are sent SelfDestruct only once, on the hit that takes
        // health to zero or below.
        if (!dead)
        {
            health += amount;
            if (health <= 0)
            {
                dead = true;
                UnityEngine.MonoBehaviour.print("BOSS now dead!");
                nmeGroup.BroadcastMessage("SelfDestruct", UnityEngine.SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public virtual void Main()
    {
    }
}
