/*
 * Destroys target on every level load, or this object itself when target is unassigned.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class DestroyThisOnLevelWasLoaded : MonoBehaviour
{
    public GameObject target;

    public void OnLevelWasLoaded()
    {
        bool flag = target;
        if (flag) { } else
        {
            target = gameObject;
        }

        Destroy(target);
    }
}
