using UnityEngine;
using System.Collections;

// Screen 3 of the menu: the prompt that MainMenu.NewGame shows when a game is saved (and always
// from the pause menu). Its buttons send Yes (go on to the new-game screen, as NewGame does with
// no save) or No (back to the main screen) to this object.
[System.Serializable]
public class SavePrompt : MonoBehaviour
{
	public MenuController MenuController;
	public ButtonProcessor buttons;
	public MouseControl mouse;

	public virtual IEnumerator Yes()
	{
		MenuController.AC.PlaySound(0);
		Deactivate();
		MenuController.MoveRight();
		yield return StartCoroutine(Wait.WaitForSecRealtime(1));
		MenuController.ActivateScreen(1);
	}

	public virtual void No()
	{
		MenuController.AC.PlaySound(0);
		MenuController.ActivateScreen(0);
	}

	public virtual void Activate()
	{
		buttons.inputOK = true;
		mouse.inputOK = true;
	}

	public virtual void Deactivate()
	{
		buttons.inputOK = false;
		mouse.inputOK = false;
	}
}
