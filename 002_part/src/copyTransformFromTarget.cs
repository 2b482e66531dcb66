/*
 * Makes this object copy the target's position and, when enabled, its rotation every frame. Start
 * can hold the copying back for startDelay seconds by clearing on until Wait.WaitForSecRealtime
 * finishes. By default only position is copied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class copyTransformFromTarget : MonoBehaviour
{
    public Transform target;
    public float startDelay;
    private bool on;
    public bool copyPosition;
    public bool copyRotation;

    public copyTransformFromTarget()
    {
        this.on = true;
        this.copyPosition = true;
    }

    public virtual IEnumerator Start()
    {
        // A delay of zero or less starts copying at once.
        if (startDelay > 0)
        {
            on = false;
            yield return StartCoroutine(Wait.WaitForSecRealtime(startDelay));
            on = true;
        }
        else
            on = true;
    }

    public virtual void Update()
    {
        if (on)
        {
            if (true == copyPosition)
                transform.position = target.position;
            if (true == copyRotation)
                transform.eulerAngles = target.eulerAngles;
        }
    }

    public virtual void Main()
    {
    }
}
