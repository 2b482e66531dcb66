/*
 * Shows one message at a time on the attached GUI text: it fades the text in, holds it, then fades
 * it out. The busy flag serialises overlapping calls, queueSize limits how many can wait, and on
 * gates the whole feature. Callers normally use the one-argument overload, which starts the
 * coroutine with a four second hold.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class IntroTextScript : MonoBehaviour
{
    public bool on;
    public bool busy;
    public int maxQueueSize;
    public int queueSize;

    public IntroTextScript()
    {
        on = true;
        maxQueueSize = 2;
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Runs as a coroutine, so a waiting caller polls busy every half second instead of blocking
    /// the frame.
    /// </summary>
    public virtual IEnumerator DisplayText(string str, float duration)
    {
        if (on)
        {
            // queueSize counts callers, including one that is waiting; with maxQueueSize 2, one
            // message shows and one waits, and a call that arrives while one is waiting is dropped.
            queueSize = queueSize + 1;
            if (queueSize <= maxQueueSize)
            {
                while (busy)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                MonoBehaviour.print(RuntimeServices.op_Addition("introText displaying message: ", str));
                var color = guiText.font.material.color;
                // Alpha is set to zero before the text is enabled, so the new string does not
                // flash at full opacity before the fade begins.
                color.a = 0;
                guiText.font.material.color = color;
                guiText.enabled = true;
                guiText.text = str;
                busy = true;
                // Alpha rises in steps of 0.04 every 0.05 s, so each fade takes about 1.25 s; the
                // fade out mirrors it after the hold.
                for (float i = 0; i <= 1; i += 0.04f)
                {
                    var color0 = guiText.font.material.color;
                    color0.a = i;
                    guiText.font.material.color = color0;
                    yield return new WaitForSeconds(0.05f);
                }
                yield return new WaitForSeconds(duration);
                for (float i = 1; i >= 0; i -= 0.04f)
                {
                    var color1 = guiText.font.material.color;
                    color1.a = i;
                    guiText.font.material.color = color1;
                    yield return new WaitForSeconds(0.05f);
                }
                guiText.enabled = false;
                busy = false;
            }
            // The decrement runs for dropped calls too, so it always balances the increment above.
            queueSize = queueSize + -1;
        }
    }

    public virtual void DisplayText(string str)
    {
        // When the GodMode pref is 1, every message gets an extra first line; otherwise the text
        // is shown unchanged.
        if (PlayerPrefs.GetInt("GodMode") == 1)
        {
            StartCoroutine_Auto(DisplayText(RuntimeServices.op_Addition("Secret God Mode\n", str), 4.0f));
        }
        else
        {
            StartCoroutine_Auto(DisplayText(str, 4.0f));
        }
    }

    public virtual void Disable()
    {
        // on is checked only when a call starts, so a message that is already showing still
        // finishes its fades.
        on = false;
    }

    public virtual void Enable()
    {
        on = true;
    }
}
