using UnityEngine;
using System.Collections;

// The MoveOMatic of the menus (MainMenuGUI, MenuController).
[System.Serializable]
public class MoveOMaticGUIMenu : MoveOMatic
{
}
