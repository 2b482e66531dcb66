/*
 * If PlayerPrefs has no "Full Version" key, points the button at the first two objects in b and
 * deactivates the last two; otherwise sets this component's active flag to false.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class buttonSwitch : MonoBehaviour
{
    public GUIButton s;
    public GameObject[] b;

    public buttonSwitch()
    {
        // Start reads indices 0 to 3, so b must hold four objects.
        b = (new GameObject[4]);
    }

    public virtual void Start()
    {
        if (!PlayerPrefs.HasKey("Full Version"))
        {
            s.pressObj = b[0];
            s.upObj = b[1];
            b[2].active = false;
            b[3].active = false;
            // Awake is called again so the button picks up the newly assigned objects.
            s.Awake();
        }
        else
            active = false;
    }

    public virtual void Main()
    {
    }
}
