/*
 * Prints a note and loads the Game scene as soon as this component starts.
 */
using System;
using UnityEngine;

[Serializable]
public class GetBackIntoTheGameHack : MonoBehaviour
{
    public GetBackIntoTheGameHack()
    {
    }

    public virtual void Start()
    {
        MonoBehaviour.print("This is clearly a hack...");
        Application.LoadLevel("Game");
    }
}
