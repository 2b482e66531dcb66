using UnityEngine;
using System.Collections;

// Plays the game's sounds on its own audio source at the sound option's volume (PrefsSound, 0-100,
// saved by the options slider). Effects play over each other; a background sound replaces the last.
[System.Serializable]
public class AudioController : MonoBehaviour
{
	public bool on = true;
	public AudioClip[] sound = new AudioClip[6];

	public void Awake()
	{
		Initialize();
	}

	// Re-reads the sound option; Options calls it on every AudioController after a change.
	public virtual void Initialize()
	{
		int volume = PlayerPrefs.HasKey("PrefsSound") ? PlayerPrefs.GetInt("PrefsSound") : 100;
		on = volume > 0;
		audio.volume = volume / 100f;
	}

	public void PlaySound(int id)
	{
		PlayEffect(sound[id]);
	}

	public void PlaySound(string path)
	{
		PlayEffect((AudioClip)Resources.Load(path, typeof(AudioClip)));
	}

	public void PlayBackgroundSound(int id)
	{
		PlayBackground(sound[id]);
	}

	public void PlayBackgroundSound(string path)
	{
		PlayBackground((AudioClip)Resources.Load(path, typeof(AudioClip)));
	}

	public void SetLooping(bool loop)
	{
		audio.loop = loop;
	}

	private void PlayEffect(AudioClip clip)
	{
		if (on && clip)
			audio.PlayOneShot(clip);
	}

	private void PlayBackground(AudioClip clip)
	{
		if (on && clip)
		{
			audio.clip = clip;
			audio.Play();
		}
	}
}
