/*
 * A touch-driven debug picker for the starting stage and enemy count, stored in PlayerPrefs. It
 * works only while on is set and only when a touch ends with x above 400.
 */
using System;
using UnityEngine;

[System.Serializable] public class TEMP_StageSelection : MonoBehaviour
{
	Vector3 accel;
	float acclen;
	float kEraseAccelerationThreshold = 1.65F;
	public int startStage;
	public GUIText guiText2;
	public int numEnemies=-9;
	public bool on;
	public virtual void Start ()
	{
		// Clearing both keys means the game uses its defaults unless a choice is made.
		PlayerPrefs.DeleteKey("StartAtStage");
		PlayerPrefs.DeleteKey("StartNumEnemies");
	}

	public virtual void Update ()
	{
		if (on)
		{
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Ended)
				{
					if (touch.position.x > 400)
					{
						if (touch.position.y > 280)
						{
							startStage++;
							// The stage cycles 0 to 4 and is shown as 1 to 5.
							if (startStage > 4) startStage = 0;
							PlayerPrefs.SetInt("StartAtStage", startStage);
							guiText.text = "Stage " + (startStage + 1);
							return;
						}
					}
				}
				// This block is only reached for y up to 280, since the stage branch returns; so
				// the enemy band is y from 200 to 280.
				if (touch.phase == TouchPhase.Ended)
				{
					if (touch.position.x > 400)
					{
						if (touch.position.y > 200)
						{
							numEnemies += 10;
							// From -9, the count steps 1, 11, ..., 91, then 101 wraps back to -9.
							// That removes the key and blanks the text.
							if (numEnemies > 100) numEnemies = -9;
							if (numEnemies > 0)
							{
								PlayerPrefs.SetInt("StartNumEnemies", numEnemies);
								guiText2.text = "Enemies: " + numEnemies;
							}
							else
							{
								PlayerPrefs.DeleteKey("StartNumEnemies");
								guiText2.text = string.Empty;
							}
						}
					}
				}
			}
		}
	}
}
