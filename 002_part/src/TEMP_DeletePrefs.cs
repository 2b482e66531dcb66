/*
 * Clears the save-game keys, marks weapons 1 to 5 unlocked and sets ammo slots 1 to 4 to 666. This
 * runs once at start, after an optional real-time delay, and again whenever doItNow is ticked.
 */
using System;
using UnityEngine;

[System.Serializable] public class TEMP_DeletePrefs : MonoBehaviour
{
	public float startTimer;
	public bool doItNow;
	public WeaponController weaponController;
	public virtual System.Collections.IEnumerator Start ()
	{
		if (startTimer > 0)
		{
			// This wait uses real time, so a timeScale of zero does not hold it back.
			yield return StartCoroutine(Wait.WaitForSecRealtime(startTimer));
		}
		DeletePrefs();
	}

	public virtual void DeletePrefs ()
	{
		PlayerPrefs.DeleteKey("SaveGameExists");
		PlayerPrefs.DeleteKey("SaveStage");
		PlayerPrefs.DeleteKey("SaveWave");
		PlayerPrefs.SetInt("Weapon1Unlocked", 1);
		PlayerPrefs.SetInt("Weapon2Unlocked", 1);
		PlayerPrefs.SetInt("Weapon3Unlocked", 1);
		PlayerPrefs.SetInt("Weapon4Unlocked", 1);
		PlayerPrefs.SetInt("Weapon5Unlocked", 1);
		// Slot 0 is left alone; ammoAmount needs at least five entries.
		weaponController.ammoAmount[1] = 666;
		weaponController.ammoAmount[2] = 666;
		weaponController.ammoAmount[3] = 666;
		weaponController.ammoAmount[4] = 666;
	}

	public virtual void Update ()
	{
		if (doItNow)
		{
			doItNow = false;
			DeletePrefs();
		}
	}
}
