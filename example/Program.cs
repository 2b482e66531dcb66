// Plays the engine's part for the game's boot scene and no more: the scene holds one LoadMainMenu object
// with its Paid box unticked (the free build). Frames run until the scene asks for a level, then the
// level asked for and the prefs that the boot wrote are printed.
using System;
using UnityEngine;

Host.Reset();
Host.RegisterScene("Boot", () => new GameObject("LoadMainMenu").AddComponent(typeof(LoadMainMenu)));
Host.LoadScene("Boot");
Host.RunUntil(() => Host.LevelsLoaded.Count > 0, 10);

Console.WriteLine("Level asked for: " + (Host.LevelsLoaded.Count > 0 ? Host.LevelsLoaded[0] : "(none)"));
foreach (var key in new[] { "Survival", "Zombie", "Shop", "UnlockSurvivalMode", "DualTouch", "tutorial.mp4", "Full Version", "SaveGameExists" })
	Console.WriteLine("  " + key + " = " + (PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key).ToString() : "(not set)"));
