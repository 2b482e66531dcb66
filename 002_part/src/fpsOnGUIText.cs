/*
 * Shows the average frames per second in this object's GUIText, refreshed every updateInterval
 * seconds.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class fpsOnGUIText : MonoBehaviour
{
    public float updateInterval;
    public int GUIDepth;
    public bool on;
    private float accum;
    private int frames;
    private float timeleft;
    private string fpsstring;

    public fpsOnGUIText()
    {
        this.updateInterval = 0.5f;
        this.on = true;
        this.fpsstring = "0";
    }

    public virtual void Start()
    {
        timeleft = updateInterval;
        int tempGUIDepth = GUIDepth;
        Vector3 p = transform.position;
        // GUIDepth is stored in the z position.
        p.z = tempGUIDepth;
        transform.position = p;
        Initialize();
    }

    public virtual void Initialize()
    {
        // The key is written before the check, so HasKey finds it and Enable runs.
        PlayerPrefs.SetInt("PrefsShowFPS",1);
        if (PlayerPrefs.HasKey("PrefsShowFPS"))
            Enable(); 
        else
            Disable();
    }

    public virtual void Update()
    {
        if (on)
        {
            timeleft -= Time.deltaTime;
            // Each frame adds its instantaneous rate, divided by the time scale; e.g. 30 frames of
            // 1/60 s at time scale 1 sum to 1800, averaging 60.00.
            accum += Time.timeScale / Time.deltaTime;
            frames++;
            if (timeleft <= 0.0)
            {
                fpsstring = string.Empty + (accum / frames).ToString("f2");
                // The interval restarts and the sums clear, so each shown value covers only the
                // last interval.
                timeleft = updateInterval;
                accum = 0f;
                frames = 0;
            }
            guiText.text = fpsstring;
        }
    }

    public virtual void Enable()
    {
        on = true;
        guiText.enabled = true;
    }

    public virtual void Disable()
    {
        on=false;
        guiText.enabled = false;
    }

    public virtual void Main()
    {
    }
}
