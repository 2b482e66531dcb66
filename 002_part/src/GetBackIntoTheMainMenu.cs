/*
 * Prints a note, waits five seconds, then loads the MainMenu scene; Start runs as a coroutine so
 * the wait doesn't stall the frame.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GetBackIntoTheMainMenu : MonoBehaviour
{
    public GetBackIntoTheMainMenu()
    {
    }

    public virtual IEnumerator Start()
    {
        MonoBehaviour.print("This is clearly a hack...");
        yield return new WaitForSeconds(5);
        Application.LoadLevel("MainMenu");
    }
}
