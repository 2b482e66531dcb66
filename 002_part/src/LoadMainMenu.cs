/*
 * Startup scene that writes the game's PlayerPrefs flags from the inspector toggles and the device
 * model, then loads the MainMenu scene. Unlocker separately marks every boss and weapon as
 * unlocked.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LoadMainMenu : MonoBehaviour
{
    public bool reset;
    public bool Paid;
    public bool debugGodMode;

    public LoadMainMenu()
    {
    }

    public virtual void Start()
    {
        PlayerPrefs.SetInt("tutorial.mp4", 1);
        if (reset)
        {
            // This wipes all prefs first, so only the keys written below survive a reset.
            PlayerPrefs.DeleteAll();
        }
        if (Paid)
        {
            PlayerPrefs.SetInt("Full Version", 1);
        }
        else
        {
            // Without Paid, the full version flag and the saved game marker are both removed.
            PlayerPrefs.DeleteKey("Full Version");
            PlayerPrefs.DeleteKey("SaveGameExists");
        }
        // DualTouch is set to 1 only for this one device model string.
        if (UnityEngine.iPhoneSettings.model == "HTC Nexus One")
        {
            PlayerPrefs.SetInt("DualTouch", 1);
        }
        else
        {
            PlayerPrefs.SetInt("DualTouch", 0);
        }
        // A missing key reads as 0, so every unpaid start turns Survival on; a paid start has just
        // written 1 and skips it.
        if (PlayerPrefs.GetInt("Full Version") == 0)
        {
            MonoBehaviour.print("not full version");
            PlayerPrefs.SetInt("Survival", 1);
        }
        PlayerPrefs.SetInt("Zombie", 0);
        PlayerPrefs.SetInt("Shop", 0);
        PlayerPrefs.SetInt("UnlockSurvivalMode", 1);
        Application.LoadLevel("MainMenu");
    }

    public virtual void Unlocker()
    {
        Debug.LogWarning("Unlock All");
        this.Paid = true;
        var i = 1;
        // Writes Boss1Unlocked to Boss5Unlocked, then Weapon1Unlocked to Weapon9Unlocked, with
        // every value set to 1.
        while (i <= 5)
        {
            PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Boss", i), "Unlocked"), 1);
            i = i + 1;
        }
        i = 1;
        for (; i < 10; i = i + 1)
        {
            PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Weapon", i), "Unlocked"), 1);
        }
    }

    public virtual void Update()
    {
    }
}
