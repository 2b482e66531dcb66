/*
 * Sets GC.maxNumEnemiesOnScreen to 30 when this object wakes.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class DeviceSpecificSettings : MonoBehaviour
{
    public GameController GC;

    public void Awake()
    {
        GC.maxNumEnemiesOnScreen = 30;
    }
}
