using UnityEngine;
using System.Collections;

// The mouse side of a screen's buttons (ButtonProcessor reads the touches): a click inside a
// button that is not greyed presses it, while the screen takes input.
[System.Serializable]
public class MouseControl : MonoBehaviour
{
	public bool inputOK = true;
	public Button[] buttonArray = new Button[1];

	public void Update()
	{
		if (inputOK && Input.GetMouseButtonDown(0))
			foreach (Button button in buttonArray)
				if (!button.isGrey && button.activeAreaRect.Contains(Input.mousePosition))
					button.Press();
	}
}
