/*
 * Weapon subclass that adds nothing beyond its base class.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class WeaponFSingleShot : WeaponF
{
    public WeaponFSingleShot()
    {
    }

    public override void Main()
    {
    }
}
