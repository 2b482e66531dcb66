/*
 * Checks that twenty video files, all with one extension, exist in a folder on external storage.
 * If any is missing at start, the screen object is activated, and then each frame a touch opens a
 * store search and quits. Once every file is present, the main menu loads asynchronously.
 */
using UnityEngine;
using System.IO;

public class _FileIO : MonoBehaviour
{
	public GameObject screen;
	/// <summary>
	/// Appended to each name in the list below.
	/// </summary>
	private string ext = ".3gp";
	
    public _FileIO ()
    {
    }

	public void Start(){
		if(!ZombieCheck())
			screen.SetActiveRecursively(true);
	}
	
	private void fileCheck ()
	{
		// ZombieCheck runs again for the branch below, so the files can be tested twice in one
		// frame.
		if (!ZombieCheck () && Input.touchCount > 0) {
			Application.OpenURL ("market://search?q=com.obmelor.BattleBearsExtras");
			Debug.Log ("Going to Market");
			Application.Quit ();
		}
		if (ZombieCheck ()) {
			Application.LoadLevelAsync ("MainMenu");
			// The load is started once; the check stops until the scene switches.
			enabled = false;
		}
	}

	public void Update(){
		fileCheck ();
	}

	private bool ZombieCheck ()
	{
		string[] files = new string[20];
		string prefix = "/sdcard/BattleBears/Zombies/";
		files [0] = "BearberShop_intro" + ext;
		files [1] = "BearberShop_loss" + ext;
		files [2] = "Bearzerker_intro" + ext;
		files [3] = "Bearzerker_loss" + ext;
		files [4] = "Marecraft_intro" + ext;
		files [5] = "Marecraft_loss" + ext;
		files [6] = "Colbear_intro" + ext;
		files [7] = "Colbear_loss" + ext;
		files [8] = "Colbear_loss2" + ext;
		files [9] = "Zombies_intro" + ext;
		files [10] = "Zombies_loss" + ext;
		files [11] = "cutScene01_FINAL" + ext;
		files [12] = "cutScene02_FINAL" + ext;
		files [13] = "cutScene03_FINAL" + ext;
		files [14] = "cutScene04_FINAL" + ext;
		files [15] = "cutScene05_FINAL" + ext;
		files [16] = "cutScene06_FINAL" + ext;
		files [17] = "tutorial" + ext;
		files [18] = "end_loss" + ext;
		files [19] = "Flamethrower_intro" + ext;

		// Stops at the first missing file and logs its name.
		foreach (string s in files) {
			if (!File.Exists (prefix + s)) {
				Debug.Log ("Does not exist");
				Debug.Log (string.Empty + s);
				return false;
			}
		}
		return true;
	}

}
