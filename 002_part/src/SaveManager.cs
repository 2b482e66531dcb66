/*
 * Keeps weapon, boss and cutscene unlock state in bool arrays mirrored against PlayerPrefs keys,
 * and persists across scene loads. Awake writes first-run settings and the full-version keys, and
 * Start fills the arrays from the keys. LateUpdate writes the arrays back once and then disables
 * the component.
 */
using UnityEngine;

[System.Serializable]
public class SaveManager : MonoBehaviour
{
		public bool debug;
		public bool fullVersion;
		public bool bossBattle;
		public bool[] weaponUnlocked;
		public bool[] bossUnlocked;
		public bool[] gamecutscene;
		public bool[] bosscutscene;
		public GameObject[] BossPrefabs;
		public GameObject BuyMenu;
		public bool Survival;
		public bool Zombie;
		public int SkipStage;
	

		public virtual void OnLevelWasLoaded()
		{
		}

		public SaveManager()
		{
				// The sizes matter: the loops index weapons 0 to 9, bosses 0 to 4 and cutscenes 0
				// to 5.
				weaponUnlocked = new bool[10];
				bossUnlocked = new bool[6];
				gamecutscene = new bool[6];
				bosscutscene = new bool[6];
				BossPrefabs = new GameObject[5];
		}

		public virtual void Awake()
		{
				DontDestroyOnLoad(transform.gameObject);
				Zombie = false;
				Survival = false;
				bossBattle = false;
				// This runs before Start reads the keys, so Start also sees the debug unlock.
				if ((debug)) {
						PlayerPrefs.SetInt("SaveStage", 4);
						PlayerPrefs.SetInt("SaveWave", 3);
						Unlock();

				}
				// These defaults are written only once, because SetupDone marks that they exist,
				// so later changes to these settings are not overwritten.
				if (!PlayerPrefs.HasKey("SetupDone")) {
						PlayerPrefs.SetInt("PrefsParticles", 100);
						PlayerPrefs.SetInt("PrefsSound", 70);
						PlayerPrefs.SetInt("SetupDone", 1);
						PlayerPrefs.SetInt("PrefsMusic", 85);
				}
				if ((fullVersion)) {
						PlayerPrefs.SetInt("UnlockSurvivalModes", 1);
						PlayerPrefs.SetInt("BattleBearsZombies", 1);
						PlayerPrefs.DeleteKey("Zombie");
				} else {
						PlayerPrefs.DeleteKey("UnlockSurvivalModes");
						PlayerPrefs.DeleteKey("BattleBearsZombies");
				}
		}

		public virtual void Start()
		{
				for (int i = 0; i < 10; i++) {
						// Keys are numbered from 1, so weaponUnlocked[0] tracks Weapon1Unlocked.
						if (PlayerPrefs.HasKey("Weapon" + (i + 1) + "Unlocked")) {
								weaponUnlocked[i] = true;
						} else {
								weaponUnlocked[i] = false;
						}
				}
				for (int i = 0; i < 5; i++) {
						if (PlayerPrefs.HasKey("Boss" + (i + 1) + "Unlocked")) {
								bossUnlocked[i] = true;
						} else {
								bossUnlocked[i] = false;
						}
				}
				if ((fullVersion)) {
						for (int i = 0; i < 6; i++) {
								// Cutscene keys are numbered from 0, for example Boss_00 or
								// Cutscene_05, and here flags are only ever set, never cleared.
								if (PlayerPrefs.HasKey("Boss_0" + i))
										bosscutscene[i] = true;
								if (PlayerPrefs.HasKey("Cutscene_0" + i))
										gamecutscene[i] = true;
						}
				}
		}

		public virtual void Unlock()
		{
				for (int i = 0; i < 10; i++) {
						PlayerPrefs.SetInt("Weapon" + (i + 1) + "Unlocked", 1);
						weaponUnlocked[i] = true;
				}
				for (int i = 0; i < 5; i++) {
						PlayerPrefs.SetInt("Boss" + (i + 1) + "Unlocked", 1);
						bossUnlocked[i] = true;
				}

		}

		public virtual void LateUpdate()
		{
				Debug.Log("setting stuff");
				// A key is deleted when its flag is false and written when it is true, so after
				// this pass the prefs match the arrays.
				for (int i = 0; i < 10; i++) {
						if (PlayerPrefs.HasKey("Weapon" + (i + 1) + "Unlocked") && !weaponUnlocked[i]) {
								PlayerPrefs.DeleteKey("Weapon" + (i + 1) + "Unlocked");
						} else if (!PlayerPrefs.HasKey("Weapon" + (i + 1) + "Unlocked") && weaponUnlocked[i]) {
								PlayerPrefs.SetInt("Weapon" + (i + 1) + "Unlocked", 1);
						}
				}
				for (int i = 0; i < 5; i++) {
						if (PlayerPrefs.HasKey("Boss" + (i + 1) + "Unlocked") && !bossUnlocked[i]) {
								PlayerPrefs.DeleteKey("Boss" + (i + 1) + "Unlocked");
						} else if (!PlayerPrefs.HasKey("Boss" + (i + 1) + "Unlocked") && bossUnlocked[i]) {
								PlayerPrefs.SetInt("Boss" + (i + 1) + "Unlocked", 1);
						}
				}
				if (Zombie && !PlayerPrefs.HasKey("Zombie")) {
						PlayerPrefs.SetInt("Zombie", 1);
				} else if (!Zombie && PlayerPrefs.HasKey("Zombie")) {
						PlayerPrefs.DeleteKey("Zombie");
				}
				// After its first LateUpdate the component is disabled, so later array changes are
				// not saved unless it is enabled again.
				this.enabled = false;
		}
		public virtual void Main(){}
}
