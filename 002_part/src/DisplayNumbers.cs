/*
 * Shows an integer on a GUIText, either at once or by easing currentVal toward targetVal with
 * SmoothDamp in Update while on is set.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DisplayNumbers : MonoBehaviour
{
    public bool smoothTransition = true;
    public float currentVal;
    public float targetVal;
    public int maxVal = 999;
    internal bool on;
    public float smoothTime = 0.2f;
    /// <summary>
    /// Velocity state that SmoothDamp carries between frames.
    /// </summary>
    internal float yVelocity;

    public void UpdateDisplay(int newVal)
    {
        // Values over maxVal show as maxVal; negatives hide the text instead.
        bool flag = newVal > maxVal;
        if (flag)
        {
            newVal = maxVal;
        }

        targetVal = newVal;
        bool flag2 = newVal < 0;
        if (flag2)
        {
            guiText.enabled = false;
        } else
        {
            guiText.enabled = true;
            bool flag3 = smoothTransition;
            if (flag3)
            {
                on = true;
            }
            else
            {
                currentVal = targetVal;
            }

            UpdateDisplay();
        }
    }

    public void UpdateDisplay()
    {
        guiText.text = string.Empty + UnityBuiltins.parseInt(currentVal);
    }

    public void Update()
    {
        bool flag = on;
        if (flag)
        {
            float num = Mathf.SmoothDamp(currentVal, targetVal, ref yVelocity, smoothTime);
            currentVal = num;
            // Snaps to the target once within 0.5 either side, e.g. 9.6 toward 10, and stops,
            // since SmoothDamp only approaches it gradually.
            if (!(currentVal >= targetVal) && targetVal - currentVal < 0.5f || !(currentVal <= targetVal) && !(currentVal - targetVal >= 0.5f))
            {
                currentVal = targetVal;
                on = false;
            }

            UpdateDisplay();
        }
    }
}
