/*
 * Writes the given string straight into this object's GUIText.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class DisplayNumKilled : MonoBehaviour
{
    public void Display(string str)
    {
        guiText.text = str;
    }
}
