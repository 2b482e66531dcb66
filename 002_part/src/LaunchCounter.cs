/*
 * Counts app launches: Awake reads the stored count, which is 0 when the key is absent, adds one
 * and saves it.
 */
using System;
using UnityEngine;

[Serializable]
public class LaunchCounter : MonoBehaviour
{
    public int launchCount;

    public LaunchCounter()
    {
    }

    public virtual void Awake()
    {
        launchCount = PlayerPrefs.GetInt("StatsLaunchCount");
        launchCount = launchCount + 1;
        PlayerPrefs.SetInt("StatsLaunchCount", launchCount);
    }
}
