/*
 * Deactivates its GameObject timeOut seconds after each enable (2 by default), through a coroutine
 * that OnEnable starts.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AutoDisable : UnityEngine.MonoBehaviour
{
    public float timeOut;
    public AutoDisable() => timeOut = 2f;
    public virtual void OnEnable() => StartCoroutine_Auto(DisableInSec(timeOut));
    public virtual System.Collections.IEnumerator DisableInSec(float t)
    {
        yield return new UnityEngine.WaitForSeconds(t);
        gameObject.active = false;
    }
    public virtual void Main()
    {
    }

}
