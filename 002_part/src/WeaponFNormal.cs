/*
 * Plays the weapon's and the avatar's named animation clips for ready, fire, reload, death, switch
 * and drop, skipping any clip whose name is empty. Enable and Disable show or hide the weapon
 * skin's renderer and set the shared on flag. PlaySwitch and PlayDrop are coroutines: they play
 * their clips, wait a set number of seconds, then hand visibility between this weapon and
 * otherWeapon, so they must be run with StartCoroutine for the wait to take effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class WeaponFNormal : WeaponF
{
    public WeaponFNormal()
    {
    }

    public override void Start()
    {
        base.Start();
    }

    public override void PlayReady()
    {
        if (animReady != String.Empty)
            weaponGO.animation.Play(animReady);
        if (animAvatarReady != String.Empty)
            avatar.animation.Play(animAvatarReady);
    }

    public override IEnumerator PlayFire()
    {
        // Both the weapon and the avatar clips are started in the same frame, so they play side by
        // side.
        if (animFire != String.Empty)
            weaponGO.animation.Play(animFire);
        if ((animAvatarFire != String.Empty))
        {
            avatar.animation.Play(animAvatarFire);
        }
        // Yields once so the override fits the coroutine signature.
        yield return null;
    }

    public override void PlayReload()
    {
        if (animLoad != String.Empty)
            weaponGO.animation.Play(animLoad);
        if (animAvatarLoad != String.Empty)
            avatar.animation.Play(animAvatarLoad);
    }

    public override void PlayDeath()
    {
        if (animDeath != String.Empty)
            weaponGO.animation.Play(animDeath);
        if (animAvatarDeath != String.Empty)
            avatar.animation.Play(animAvatarDeath);
        // Only clears on; the skin renderer stays visible, unlike Disable.
        on = false;
    }

    public override IEnumerator PlaySwitch(WeaponF otherWeapon)
    {
        //if we are switchingTO this weapon via DisableWeaponSwitchBackwards
        if (dropIsSwitchBackwards)
        {
        }
        // This weapon is shown before the switch clip plays, so both weapons are visible until
        // switchPointSec has passed and otherWeapon is disabled.
        Enable();
        if (animSwitch != String.Empty)
            weaponGO.animation.Play(animSwitch);
        if (animAvatarSwitch != String.Empty)
            avatar.animation.Play(animAvatarSwitch);
        yield return new WaitForSeconds(switchPointSec);
        otherWeapon.Disable();
    }

    public override IEnumerator PlayDrop(WeaponF otherWeapon)
    {
        //if we are switchingdrop this weapon via DisableWeaponSwitchBackwards
        print("PlayDrop WeaponF");
        // When dropIsSwitchBackwards is set, the switch clips are played in place of the drop
        // clips.
        if (!dropIsSwitchBackwards)
        {
            if (animDrop != String.Empty)
                weaponGO.animation.Play(animDrop);
            if (animAvatarDrop != String.Empty)
                avatar.animation.Play(animAvatarDrop);
        }
        else
        {
            if (animSwitch != String.Empty)
                weaponGO.animation.Play(animSwitch);
            if (animAvatarSwitch != String.Empty)
                avatar.animation.Play(animAvatarSwitch);
        }
        yield return new WaitForSeconds(dropPointSec);
        // otherWeapon is enabled before this one is disabled, so there is no frame with neither
        // shown.
        otherWeapon.Enable();
        Disable();
    }

    public override void Disable()
    {
        print("Disabling " + weaponName);
        weaponSkin.renderer.enabled = false;
        on = false;
    }

    public override void Enable()
    {
        print("Enabling " + weaponName);
        weaponSkin.renderer.enabled = true;
        on = true;
    }

    public override void Update()
    {
        if (on)
        {
        }
    }

    public override void Main()
    {
    }
}
