/*
 * Builds screen rectangles for a grid of level buttons and one special button. When a touch ends
 * inside one of them, it stores the difficulty, the start stage and the GodMode prefs, then starts
 * the story through NewLevelScript. Which rectangles react depends on the inputOK flags of the two
 * button processors.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LevelSelectorAndGodModeButtons : MonoBehaviour
{
    private Rect[] level;
    private Rect oliver;
    public NewGameMenu NewLevelScript;
    public ButtonProcessor buttons;

    public LevelSelectorAndGodModeButtons()
    {
    }

    public virtual void Start()
    {
        // All three StageSelect prefs are forced to 1 here, so the checks below always build every
        // row and the special button rectangle.
        PlayerPrefs.SetInt("StageSelect2", 1);
        PlayerPrefs.SetInt("StageSelect1", 1);
        PlayerPrefs.SetInt("StageSelect0", 1);
        level = new Rect[12];
        var i = 0;
        if (PlayerPrefs.GetInt("StageSelect2") == 1)
        {
            oliver = new Rect(230, 120, 100, 120);
        }
        // GodMode is cleared each time this starts; only the special button turns it back on.
        PlayerPrefs.SetInt("GodMode", 0);
        for (var j = 0; j < 3; j = j + 1)
        {
            if (PlayerPrefs.GetInt(RuntimeServices.op_Addition("StageSelect", j)) == 1)
            {
                var k = 0;
                while (k < 4)
                {
                    var i1 = i;
                    i = i1 + 1;
                    // Row j is the difficulty and column k the stage, at x = 325 + 35k and y = 10
                    // + 95j. For example j = 1, k = 2 gives index 6 at (395, 105), 35 by 50.
                    level[i1] = new Rect(k*35 + 325, j*95 + 10, 35, 50);
                    k = k + 1;
                }
            }
        }
    }

    public virtual void Update()
    {
        var flag = true;
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Ended)
            {
                // Only the first touch is read, and only on release; the level grid reacts only
                // while the difficulty buttons accept input.
                if (NewLevelScript.difficultyButtons.inputOK == flag)
                {
                    for (var i = 0; i < 12; i = i + 1)
                    {
                        var level1 = level[i];
                        // The rectangles use a top-left origin, so the touch y is flipped with
                        // Screen.height - y before the test.
                        if (level1.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
                        {
                            // i/4 gives the difficulty and i%4+1 the StartAtStage key, which the game
                            // counts from 0 (stages 2-5); for i = 6 that is difficulty 1, stage 4.
                            PlayerPrefs.SetInt("Difficulty", i/4);
                            PlayerPrefs.SetInt("StartAtStage", i%4 + 1);
                            NewLevelScript.StartCoroutine_Auto(NewLevelScript.PlayStory());
                        }
                    }
                }
                else if (buttons.inputOK)
                {
                    // This button starts at difficulty 2, stage 5 (StartAtStage 4), with GodMode on.
                    if (oliver.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
                    {
                        PlayerPrefs.SetInt("Difficulty", 2);
                        PlayerPrefs.SetInt("StartAtStage", 4);
                        PlayerPrefs.SetInt("GodMode", 1);
                        NewLevelScript.StartCoroutine_Auto(NewLevelScript.PlayStory());
                    }
                }
            }
        }
    }
}
