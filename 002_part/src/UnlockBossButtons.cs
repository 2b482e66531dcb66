/*
 * Ungreys and reinitialises each boss button whose unlock key exists, from Boss1Unlocked for
 * bossButtons[0] up to Boss5Unlocked for bossButtons[4].
 */
using System;
using UnityEngine;

[System.Serializable] public class UnlockBossButtons : MonoBehaviour
{
	public Button[] bossButtons = new Button[5];
	public virtual void Start ()
	{
		// Only in the full version (licence flag set). Key presence unlocks a button, not
		// its value.
		if (PlayerPrefs.GetInt("Full Version") != 0)
		{
			if (PlayerPrefs.HasKey("Boss1Unlocked"))
			{
				// isGrey is cleared before Initialize runs, so Initialize sees the unlocked value.
				// Buttons without keys keep their configured state.
				bossButtons[0].isGrey = false;
				bossButtons[0].Initialize();
			}
			if (PlayerPrefs.HasKey("Boss2Unlocked"))
			{
				bossButtons[1].isGrey = false;
				bossButtons[1].Initialize();
			}
			if (PlayerPrefs.HasKey("Boss3Unlocked"))
			{
				bossButtons[2].isGrey = false;
				bossButtons[2].Initialize();
			}
			if (PlayerPrefs.HasKey("Boss4Unlocked"))
			{
				bossButtons[3].isGrey = false;
				bossButtons[3].Initialize();
			}
			if (PlayerPrefs.HasKey("Boss5Unlocked"))
			{
				bossButtons[4].isGrey = false;
				bossButtons[4].Initialize();
			}
		}
	}
}
