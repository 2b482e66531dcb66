using UnityEngine;
using System.Collections;

// MoveOMatic for the menus: a vertical move slides on z, as the 3D main menu of MainMenuGUI lies
// in the x-z plane.
[System.Serializable]
public class MoveOMaticGUIMenu : MoveOMatic
{
	public MoveOMaticGUIMenu()
	{
		verticalOnZ = true;
	}
}
