using UnityEngine;

[System.Serializable]
public class CutSceneMenuController : MonoBehaviour {
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	/// <summary>
	/// Loads the main menu scene by name; the name must match a scene in the build.
	/// </summary>
	public void ReturnMainMenu() {
		Application.LoadLevel("MainMenu");
	}
}
