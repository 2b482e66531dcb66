/*
 * Checks that loading a Boot scene holding only LoadMainMenu reaches MainMenu within five seconds,
 * writes the expected prefs, removes two seeded keys and logs no errors.
 */
using UnityEngine;
using Xunit;

// Job 1: the boot scene's LoadMainMenu writes the free build's prefs and loads the main menu.
public class BootTests
{
	[Fact]
	public void BootWritesFreeBuildPrefsAndLoadsMainMenu()
	{
		Host.Reset();
		// Seeded so the later HasKey checks prove boot deletes these keys.
		PlayerPrefs.SetInt("Full Version", 1);
		PlayerPrefs.SetInt("SaveGameExists", 1);
		Host.RegisterScene("Boot", () => new GameObject("LoadMainMenu").AddComponent(typeof(LoadMainMenu)));
		// An empty scene suffices; only the loaded level name is checked.
		Host.RegisterScene("MainMenu", () => { });
		Host.LoadScene("Boot");

		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "MainMenu", 5));
		Assert.Equal(1, PlayerPrefs.GetInt("Survival"));
		Assert.Equal(0, PlayerPrefs.GetInt("Zombie"));
		Assert.Equal(0, PlayerPrefs.GetInt("Shop"));
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockSurvivalMode"));
		Assert.True(PlayerPrefs.HasKey("DualTouch"));
		Assert.False(PlayerPrefs.HasKey("Full Version"));
		Assert.False(PlayerPrefs.HasKey("SaveGameExists"));
		Assert.Empty(Host.Errors);
	}
}
