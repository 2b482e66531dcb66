/*
 * Component whose flags are unread here and whose Awake does nothing.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class iPhoneStartupScript : MonoBehaviour
{
    public bool screenCanDarken;
    public bool verticalOrientation;

    public iPhoneStartupScript()
    {
    }

    public virtual void Awake()
    {
    }

    public virtual void Main()
    {
    }
}
