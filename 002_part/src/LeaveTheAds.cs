/*
 * Shows one of six screens chosen at random, then after five seconds reveals a button and the
 * intro text. Button clicks arrive by name: Buy goes to the Credits scene and Continue fades into
 * the Game scene.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LeaveTheAds : MonoBehaviour
{
    public GameObject[] screen;
    public GameObject Fade;
    public GameObject[] Buttons;
    public GameObject introText;
    public bool enable;

    public LeaveTheAds()
    {
        screen = new GameObject[6];
        Buttons = new GameObject[2];
    }

    public virtual IEnumerator Start()
    {
        // value*100 mod 6, floored, gives 0 to 5, which matches the six screen slots; for example
        // 0.437 gives 43.7, then 1.7, then index 1.
        float rand = Mathf.Floor(UnityEngine.Random.value*100%6);
        MonoBehaviour.print(rand);
        screen[(int) rand].active = true;
        yield return new WaitForSeconds(5);
        // Continue is ignored until this call sets enable, so a click during the first five
        // seconds does nothing.
        turnOnButtons();
        introText.active = true;
    }

    public virtual void OnGUIButtonClicked(string objName)
    {
        Debug.Log(objName);
        switch (objName)
        {
            case "Buy":
                Buy();
                break;
            case "Continue":
                StartCoroutine_Auto(Continue());
                break;
        }
    }

    public virtual void Buy()
    {
        Fade.active = true;
        PlayerPrefs.SetInt("Shop", 1);
        Application.LoadLevel("Credits");
    }

    public virtual void turnOnButtons()
    {
        Debug.Log("turning on buttons");
        // Only the second button object is switched on here.
        Buttons[1].SetActiveRecursively(true);
        enable = true;
    }

    public virtual IEnumerator Continue()
    {
        if (enable)
        {
            Fade.active = true;
            yield return new WaitForSeconds(1.5f);
            Application.LoadLevel("Game");
        }
    }

    public virtual void Enable(GameObject screen)
    {
        // Sends an "enable" message to the given object and to all of its children.
        screen.BroadcastMessage("enable");
    }
}
