using UnityEngine;
using System.Collections;

// Plays the music on its own audio source at the music option's volume (PrefsMusic, 0-100).
// Scenes find it by the tag "MusicController". Tracks are Resources paths: GameController plays
// 0-4 for the stages and 5-9 for the boss battles (the menu's tune is the source's own clip).
// It is the AudioController of the music, so the options' re-initialisation reaches it at once.
[System.Serializable]
public class MusicController : AudioController
{
	public string[] music = new string[10];
	private float volume = 1;

	public override void Initialize()
	{
		volume = (PlayerPrefs.HasKey("PrefsMusic") ? PlayerPrefs.GetInt("PrefsMusic") : 100) / 100f;
		audio.volume = volume;
	}

	// Stops the music at once (every caller asks for now); a fade still running is dropped.
	public void StopMusic(bool now)
	{
		StopAllCoroutines();
		audio.Stop();
	}

	public IEnumerator StartMusic(int id)
	{
		audio.clip = (AudioClip)Resources.Load(music[id], typeof(AudioClip));
		audio.loop = true;
		audio.volume = 0;
		audio.Play();
		yield return StartCoroutine(Fade(0, volume, 1));
	}

	public IEnumerator FadeOutMusic(float sec)
	{
		yield return StartCoroutine(Fade(audio.volume, 0, sec));
		audio.Stop();
	}

	// Real time, so fades also run while the game is paused.
	private IEnumerator Fade(float from, float to, float sec)
	{
		float start = Time.realtimeSinceStartup;
		float t = 0;
		while (t < 1)
		{
			t = sec > 0 ? Mathf.Clamp01((Time.realtimeSinceStartup - start) / sec) : 1;
			audio.volume = Mathf.Lerp(from, to, t);
			yield return null;
		}
	}
}
