/*
 * Drives the player avatar. Each frame it turns the avatar and camera pivot from the aim input. It
 * maps health onto sandbag models and a collider radius. It sends fire, reload and weapon swaps to
 * the WeaponF script that GC.WeaponController marks as active. Start waits until that weapon is
 * ready before the first swap, and until GC.stage goes above zero Update only yaws the avatar.
 * Every health change goes through ModifyHealthBy, which recolours the sandbags by stage and by
 * slot 11 of the ammo clips, and calls Die once health reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class AvatarController : UnityEngine.MonoBehaviour
{
    public GameController GC;
    public bool on;
    public UnityEngine.Transform avatar;
    public UnityEngine.Transform cameraPivot;
    public AimWithRelativeTouch aim;
    public bool turnCamera;
    public bool turnCameraVertically;
    /// <summary>
    /// Camera yaw factors indexed by GC.stage minus one, used for stages 1 to 5.
    /// </summary>
    public float[] cameraAngleOffset;
    public int health;
    public bool dead;
    /// <summary>
    /// Thresholds are checked from index 3 down to 0, so the first one that health exceeds picks
    /// the sandbag level.
    /// </summary>
    public int[] healthLevels;
    public UnityEngine.GameObject[] sandbagLevels;
    /// <summary>
    /// Index of the shown sandbag level, or -1 once health is at or below healthLevels[0] and no
    /// model is shown.
    /// </summary>
    public int activeSandbagLevel;
    public UnityEngine.SphereCollider sandbagCollider;
    public UnityEngine.Transform hand;
    public UnityEngine.GameObject[] weapons;
    public UnityEngine.Vector3[] weaponStartPos;
    public WeaponF[] weaponScript;
    public AvatarController()
    {
        turnCamera = true;
        cameraAngleOffset = new float[5];
        health = 100;
        healthLevels = new int[4];
        sandbagLevels = new UnityEngine.GameObject[4];
        activeSandbagLevel = 2;
        weapons = new UnityEngine.GameObject[5];
        weaponStartPos = new UnityEngine.Vector3[5];
        weaponScript = new WeaponF[5];
    }

    public virtual System.Collections.IEnumerator Start()
    {
        if (!(bool)(Object)GC)
            UnityEngine.MonoBehaviour.print("WARNING - THIS SHOULD NOT HAPPEN: GC unassigned!");
        for (var i = 0; i < 5; i++)
        {
            // All five weapons must be assigned, since each position is read here.
            weaponStartPos[i] = weapons[i].transform.position;
        }

        UnityEngine.MonoBehaviour.print("waiting for weapon");
        // Polls once per frame until the active weapon's script reports ready, and only then runs
        // the opening SwapWeapon.
        while (!weaponScript[GC.WeaponController.activeWeapon].ready)
            yield return null;
        UnityEngine.MonoBehaviour.print("weapon seems ready!");
        SwapWeapon();
    }

    public virtual void Update()
    {
        float num;
        // The parent's yaw follows the aim's vertical offset at a quarter scale, even before the
        // controller is on; for example, posFromCenter.y of 40 gives 10 degrees.
        var num2 = aim.posFromCenter.y * 0.25f;
        var eulerAngles = avatar.parent.eulerAngles;
        eulerAngles.y = num2;
        avatar.parent.eulerAngles = eulerAngles;
        if (on)
        {
            if (turnCamera)
            {
                // Past stage 5 the factor stays at 0.1; otherwise it comes from cameraAngleOffset,
                // so an offset of 0.2 with posFromCenter.x of 100 turns the pivot to 20 degrees.
                num = 0.1f;
                if (GC.stage <= 5)
                {
                    num = cameraAngleOffset[GC.stage - 1];
                }

                var num3 = aim.posFromCenter.x * num;
                var eulerAngles2 = cameraPivot.eulerAngles;
                eulerAngles2.y = num3;
                cameraPivot.eulerAngles = eulerAngles2;
                if (turnCameraVertically)
                {
                    // Pitch rests at 355 degrees and moves 0.07 per unit of posFromCenter.z, so a
                    // z of 50 gives 358.5.
                    var num6 = 355f + aim.posFromCenter.z * 0.07f;
                    var eulerAngles3 = cameraPivot.eulerAngles;
                    eulerAngles3.x = num6;
                    cameraPivot.eulerAngles = eulerAngles3;
                }
            }

            // While alive and with no avatar animation playing, the active weapon goes back to its
            // ready animation every frame.
            if ((health > 0) && !avatar.animation.isPlaying) {
                weaponScript[GC.WeaponController.activeWeapon].PlayReady();
            }
        }
        else if (GC.stage > 0)
        {
            // Switches on once the game has a stage; camera turning and ready animations start on
            // the next frame.
            on = true;
        }
    }

    public virtual void SetVerticalCameraMovement(bool switchOn)
    {
        turnCameraVertically = switchOn;
        // Recentres the aim before setting the pivot to a fixed rotation, so the next Update
        // starts from the centre.
        aim.Center();
        cameraPivot.rotation = new UnityEngine.Quaternion(0.07360724f, (float)0, (float)0, -0.9972873f);
    }

    public virtual void ModifyHealthBy(int amount)
    {
        // Keeps the previous level so the sandbag sound plays only when the level drops.
        var num = activeSandbagLevel;
        if (amount < 0) GC.StartCoroutine_Auto(GC.FlashRed());
        health += amount;
        // If the DebugGodMode preference is anything but zero, health goes back to 100 after every
        // change.
        if (UnityEngine.PlayerPrefs.GetInt("DebugGodMode") != 0)
            health = 100;
        // Example with healthLevels {20, 40, 60, 80}: health falling from 65 to 55 moves from
        // level 2 to level 1, so the sandbag sound plays.
        if (health > healthLevels[3])
        {
            activeSandbagLevel = 3;
            sandbagLevels[2].active = true;
            sandbagLevels[1].active = false;
            sandbagLevels[0].active = false;
            SetColliderSize((float)17);
        }
        else if (health > healthLevels[2])

        {
            activeSandbagLevel = 2;
            sandbagLevels[2].active = true;
            sandbagLevels[1].active = false;
            sandbagLevels[0].active = false;
            SetColliderSize((float)17);
        }
        else if (health > healthLevels[1])
        {
            activeSandbagLevel = 1;
            sandbagLevels[2].active = false;
            sandbagLevels[1].active = true;
            sandbagLevels[0].active = false;
            SetColliderSize((float)17);
        }
        else if (health > healthLevels[0])
        {
            activeSandbagLevel = 0;
            sandbagLevels[2].active = false;
            sandbagLevels[1].active = false;
            sandbagLevels[0].active = true;
            SetColliderSize((float)17);
        }
        else if (health > 0)
        {
            // Above zero but at or below healthLevels[0], no sandbag model is shown and the
            // collider shrinks to 14.
            activeSandbagLevel = -1;
            sandbagLevels[2].active = false;
            sandbagLevels[1].active = false;
            sandbagLevels[0].active = false;
            SetColliderSize((float)14);
        }
        else if (health <= 0)
        {
            // At zero or below, the level stays as it was and Die is called.
            SetColliderSize((float)13);
            Die();
        }

        if (num > activeSandbagLevel)
        {
            GC.AudioController.PlaySound("sandbags_sfx");
        }

        // The sandbags are recoloured on every call, a zero amount included, which lets
        // AddUnicornBlood use this method just to refresh them.
        SetSandbagColorForStage(GC.stage);
    }

    public virtual void SetColliderSize(float colSize)
    {
        // The enemy group gets a message only when the radius really changes, not on every hit
        // within the same band.
        if (sandbagCollider.radius != colSize)
        {
            sandbagCollider.radius = colSize;
            GC.enemyGroup.BroadcastMessage("ContinueNoMatterWhat", UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void Shoot() {
        weaponScript[GC.WeaponController.activeWeapon].StartCoroutine_Auto(weaponScript[GC.WeaponController.activeWeapon].PlayFire());
    }
    public virtual void Reload()
    {
        if (!dead)
        {
            weaponScript[GC.WeaponController.activeWeapon].PlayReload();
        }
    }

    public virtual void SwapWeapon(bool std)
    {
        // The std path enables the primary weapon directly with no animation; the other path plays
        // the animated swap.
        if (std)
        {
            for (var i = 0; i < weaponScript.Length; i++) 
            {
                if (i != GC.WeaponController.primaryWeapon)
                {
                    weaponScript[i].Disable();
                }
            }

            weaponScript[GC.WeaponController.primaryWeapon].Enable();
        }
        else
        {
            SwapWeapon();
        }
    }

    public virtual void SwapWeapon()
    {       
        // With the primary active, the secondary's script plays its drop sequence and is given the
        // primary's script; otherwise the active weapon plays its switch sequence toward the
        // primary.
        if (GC.WeaponController.activeWeapon == GC.WeaponController.primaryWeapon)
        {
            weaponScript[GC.WeaponController.secondaryWeapon].StartCoroutine_Auto(weaponScript[GC.WeaponController.secondaryWeapon].PlayDrop(weaponScript[GC.WeaponController.primaryWeapon]));
        }
        else
        {
            weaponScript[GC.WeaponController.activeWeapon].StartCoroutine_Auto(weaponScript[GC.WeaponController.activeWeapon].PlaySwitch(weaponScript[GC.WeaponController.primaryWeapon]));
        }
    }

    public virtual void AddUnicornBlood(int amount)
    {
        // Slot 11 is capped at its ammoMax entry; for example, 8 plus 5 with a max of 10 gives 10.
        GC.WeaponController.ammoClip[11] += amount;
        if (GC.WeaponController.ammoClip[11] > GC.WeaponController.ammoMax[11])
        {
            GC.WeaponController.ammoClip[11] = GC.WeaponController.ammoMax[11];
        }

        // A zero change reruns the level checks and recolours the sandbags for the new slot 11
        // count.
        ModifyHealthBy(0);
    }

    public virtual void UnicornKill()
    {
        GC.WeaponController.ammoClip[11]--;
        SetSandbagColorForStage();
    }

    public virtual void Hurt(int amount) => ModifyHealthBy(0 - amount);

    public virtual void SetSandbagColorForStage(int id)
    {
        if (activeSandbagLevel >= 0)
        {
            // Stage 1 is white and each later stage is 0.1 darker, down to 0.6 from stage 5 on;
            // any other id, zero included, also gets 0.6.
            switch (id)
            {
                case 1:
                    sandbagLevels[activeSandbagLevel].renderer.material.color = UnityEngine.Color.white;
                    break;
                case 2:
                    sandbagLevels[activeSandbagLevel].renderer.material.color = new UnityEngine.Color(0.9f, 0.9f, 0.9f);
                    break;
                case 3:
                    sandbagLevels[activeSandbagLevel].renderer.material.color = new UnityEngine.Color(0.8f, 0.8f, 0.8f);
                    break;
                case 4:
                    sandbagLevels[activeSandbagLevel].renderer.material.color = new UnityEngine.Color(0.7f, 0.7f, 0.7f);
                    break;
                default:
                    sandbagLevels[activeSandbagLevel].renderer.material.color = new UnityEngine.Color(0.6f, 0.6f, 0.6f);
                    break;
            }
        }

        if (GC.WeaponController.ammoClip[11] > 0)
        {
            // The tint grows with how full slot 11 is: 5 of 10 gives 0.5, which takes 0.05, 0.1
            // and 0.3 off red, green and blue, so white becomes 0.95, 0.9 and 0.7.
            var num = GC.WeaponController.ammoClip[11] * (1f / GC.WeaponController.ammoMax[11]);
            
            if (activeSandbagLevel >= 0)
                sandbagLevels[activeSandbagLevel].renderer.material.color = sandbagLevels[activeSandbagLevel].renderer.material.color -
                                                                            num * new UnityEngine.Color(0.1f, 0.2f, 0.6f);
            else
                sandbagLevels[0].renderer.material.color = sandbagLevels[0].renderer.material.color -
                                                                           num * new UnityEngine.Color(0.1f, 0.2f, 0.6f);
        }
    }

    public virtual void SetSandbagColorForStage() => SetSandbagColorForStage(GC.stage);

    public virtual void Die()
    {
        // The dead flag means later lethal hits skip the death sequence.
        if (!dead)
        {
            dead = true;
            GC.Weapon.Disable();
            UnityEngine.MonoBehaviour.print("You are dead.");
            GC.introText.DisplayText("Hugged to Death!");
            GC.AudioController.PlaySound("oliver_death");

            weaponScript[GC.WeaponController.activeWeapon].PlayDeath();
            GC.StartCoroutine_Auto(GC.GameLost());
        }
    }

    public virtual void Main()
    {
    }
}
