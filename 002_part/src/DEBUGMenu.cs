/*
 * Draws a grid of IMGUI buttons that pick a secondary weapon and a start stage and toggle
 * boss-skip and god mode, then writes these choices into PlayerPrefs under debug keys before
 * loading the Game scene. Other buttons unlock all weapons and bosses, wipe PlayerPrefs, or load
 * the main menu.
 */
using UnityEngine;

[System.Serializable]
public class DEBUGMenu : MonoBehaviour {
  public int w2 = 1;
  public string w2String = "Secondary Weapon: ";
  public string[] w2Names = new string[10];
  public int fs = 1;
  public string fsString = "Force Stage: ";
  public bool boss;
  public bool god;
  public bool flushPlayerPrefs;
  public string flushString = "Flush EVERYTHING";
  public string unlockString = "Unlock Everything";

  public virtual void Awake() {
    // When flushPlayerPrefs is ticked, saved data is wiped once on load and the flag is cleared on
    // this instance.
    if (flushPlayerPrefs) {
      PlayerPrefs.DeleteAll();
      flushPlayerPrefs = false;
    }
  }

  public virtual void Start() {
  }

  public virtual void Update() {
  }

  public virtual void OnGUI() {
    // w2 cycles from 1 to 9, so index 0 of w2Names is never shown; 9 wraps back to 1.
    if (GUI.Button(new Rect(0, 0, 240, 60), w2String + "" + System.Convert.ToString(w2) + " (" + w2Names[w2] + ")")) {
      w2++;
      if (w2 > 9) {
        w2 = 1;
      }
    }
    if (GUI.Button(new Rect(241, 0, 240, 60), fsString + "" + System.Convert.ToString(fs))) {
      fs++;
      if (fs > 5) {
        fs = 1;
      }
    }
    if (GUI.Button(new Rect(0, 61, 240, 60), unlockString)) {
      for (int i = 1; i <= 9; ++i) PlayerPrefs.SetInt("Weapon" + System.Convert.ToString(i) + "Unlocked", 1);
      for (int j = 1; j <= 5; ++j) PlayerPrefs.SetInt("Boss" + System.Convert.ToString(j) + "Unlocked", 1);
      PlayerPrefs.SetInt("UnlockSurvivalMode", 1);
      unlockString = "DING!";
    }
    if (GUI.Button(new Rect(241, 61, 240, 60), flushString)) {
      PlayerPrefs.DeleteAll();
      flushString = "all gone";
    }
    if (GUI.Button(new Rect(0, 122, 240, 60), "Skip to Boss: " + System.Convert.ToString(boss))) {
      boss = !boss;
    }
    if (GUI.Button(new Rect(241, 122, 240, 60), "God Mode: " + System.Convert.ToString(god))) {
      god = !god;
    }
    if (GUI.Button(new Rect(0, 260, 240, 60), "Main Menu")) {
      try {
        Application.LoadLevel("MainMenu");
      } catch (System.Exception) {
        Application.Quit();
      }
    }
    if (GUI.Button(new Rect(241, 260, 240, 60), "Start Game")) {
      PlayerPrefs.DeleteKey("SaveGameExists");
      // Stores fs minus one and also lowers the fs field itself, so a label showing 1 writes
      // StartAtStage 0 and leaves the field at 0.
      PlayerPrefs.SetInt("StartAtStage", fs = fs - 1);
      PlayerPrefs.SetInt("DebugStartWithWeapon", w2);
      // The skip-to-boss and god-mode keys are only written when on; false leaves any earlier
      // value untouched.
      if (boss) {
        PlayerPrefs.SetInt("DebugSkipToBoss", 1);
      }
      if (god) {
        PlayerPrefs.SetInt("DebugGodMode", 1);
      }
      Application.LoadLevel("Game");
    }
  }

  public virtual void Main() {
  }
}
