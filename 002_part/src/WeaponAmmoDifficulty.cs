/*
 * Swaps the four per-level ammo arrays of a WeaponController for an easy or hard set, each holding
 * nine entries.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponAmmoDifficulty : MonoBehaviour
{
	public WeaponController WC;

	public int[] EasyAmmoAmount = new int[9];

	public int[] EasyAmmoClip = new int[9];

	public int[] EasyAmmoRestock = new int[9];

	public int[] EasyAmmoMax = new int[9];

	public int[] HardAmmoAmount = new int[9];

	public int[] HardAmmoClip = new int[9];

	public int[] HardAmmoRestock = new int[9];

	public int[] HardAmmoMax = new int[9];

	public virtual bool SetDifficulty(int dlev)
	{
		switch (dlev)
		{
		case 0:
			// Assignment hands over the array references, so later changes made through WC also
			// change these arrays.
			WC.ammoAmount = EasyAmmoAmount;
			WC.ammoClip = EasyAmmoClip;
			WC.ammoRestock = EasyAmmoRestock;
			WC.ammoMax = EasyAmmoMax;
			break;
		// Any level other than 0 or 2, such as 1, leaves WC's arrays as they were, yet true is
		// still returned.
		case 2:
			WC.ammoAmount = HardAmmoAmount;
			WC.ammoClip = HardAmmoClip;
			WC.ammoRestock = HardAmmoRestock;
			WC.ammoMax = HardAmmoMax;
			break;
		}
		return true;
	}
}
