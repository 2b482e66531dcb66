/*
 * Waits three seconds after the scene starts, then opens a fixed web page in the system browser.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LaunchBrowser : MonoBehaviour
{
    public LaunchBrowser()
    {
    }

    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(3.0f);
        Application.OpenURL("http://www.studio.example/avastyepiratescum/");
    }
}
