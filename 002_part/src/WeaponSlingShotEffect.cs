/*
 * StartEffect stuns the linked enemy, spawns the HuggableBlowsUp resource at this object's
 * position, rotation and scale, passes it the weapon controller and the colour of the enemy's
 * current LOD level, then starts the enemy's death.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class WeaponSlingShotEffect : MonoBehaviour
{
    public WeaponController WeaponController;
    public float duration;
    public float endSize;
    public EnemyController EC;
    public DamageTaker head;

    public WeaponSlingShotEffect()
    {
        this.duration = 3;
        this.endSize = 3;
    }

    public virtual void StartEffect()
    {
        EC.StartCoroutine(EC.Stun(55000));
        GameObject go = ((UnityEngine.Object.Instantiate(Resources.Load("HuggableBlowsUp"), transform.position, transform.rotation)) as GameObject);
        go.transform.localScale = transform.localScale;
        BalloonBlowUp bbu = null as BalloonBlowUp;
        // The cast yields null if the resource did not load as a GameObject, so both the instance
        // and its BalloonBlowUp component are checked before use.
        if (go)
            bbu = (go.GetComponent("BalloonBlowUp") as BalloonBlowUp);
        if (bbu)
        {
            bbu.WeaponController = WeaponController;
            bbu.obj.renderer.material.color = EC.LODLevels[EC.currentLODLevel].renderer.material.color;
        }
        EC.StartCoroutine(EC.Die(0));
    }

    public virtual void Main()
    {
    }
}
