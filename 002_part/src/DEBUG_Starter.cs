/*
 * When on is set, Start prepares PlayerPrefs for a debug run by writing a forced start stage and
 * setting or clearing the Survival flag, then marks ready.
 */
using UnityEngine;

[System.Serializable]
public class DEBUG_Starter : MonoBehaviour {
  public int secondaryWeapon = 1;
  // should DEBUG mode be enabled?
  public bool on;
  // should DEBUG GUI be enabled?
  public bool guiOn;
  public GUIText gui;
  public bool ready;
  public bool skipBuyMenu;
  public bool forceStage;
  public int startStage;
  public bool goDirectlyToBossBattle;
  public bool forceSurvivalMode;
  public bool forceSecondaryWeapon;
  public WeaponController WeaponController;

  public virtual void Start() {
    if (on) {
      // An existing StartAtStage, such as one written by the debug menu, takes precedence over
      // startStage.
      if (!PlayerPrefs.HasKey("StartAtStage")) {
        if (forceStage) {
          PlayerPrefs.SetInt("StartAtStage", startStage);
        }
      }
    }
    if ((on && forceSurvivalMode)) {
      print("DEBUG: forcing survival mode");
      PlayerPrefs.SetInt("Survival", 1);
    } else if ((on && !forceSurvivalMode)) {
      print("DEBUG: forcing normal mode (not survival)");
      if (PlayerPrefs.HasKey("Survival")) {
        PlayerPrefs.DeleteKey("Survival");
      }
    }
    // ready becomes true whether or not on is set.
    ready = true;
  }

  public virtual void Main() {
  }
}
