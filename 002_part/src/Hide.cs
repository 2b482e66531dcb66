/*
 * Hides its game object when the scene starts, then removes this component so the hiding happens
 * once.
 */
using System;
using UnityEngine;

[Serializable]
public class Hide : MonoBehaviour
{
    public bool recursively;

    public Hide()
    {
    }

    public virtual void Awake()
    {
        if (recursively)
        {
            // SetActiveRecursively also deactivates every child object, while setting active alone
            // changes just this object.
            this.gameObject.SetActiveRecursively(false);
        }
        else
        {
            this.gameObject.active = false;
        }
        UnityEngine.Object.Destroy(this);
    }

    public virtual void Start()
    {
        if (recursively)
        {
            this.gameObject.SetActiveRecursively(false);
        }
        else
        {
            this.gameObject.active = false;
        }
        UnityEngine.Object.Destroy(this);
    }
}
