using UnityEngine;
using System.Collections;

// The root of a menu (the start menu, or the pause menu in game when startMenu is false). Its
// screens lie side by side: 0 main menu, 1 new game (to the right), 2 options (below) and 3 the
// save prompt. The Move calls slide the menu to bring a neighbour in; ActivateScreen then gives
// input to that screen only (each screen has Activate/Deactivate).
[System.Serializable]
public class MenuController : MonoBehaviour
{
	public bool startMenu = true;
	public Fader fader;
	public AudioController AC;
	public MoveOMaticGUIMenu MoM;
	public GameObject[] screens = new GameObject[4];

	public void Start()
	{
		ActivateScreen(0);
	}

	public void ActivateScreen(int id)
	{
		for (int i = 0; i < screens.Length; i++)
			screens[i].SendMessage(i == id ? "Activate" : "Deactivate");
	}

	public void MoveRight()
	{
		StartCoroutine(Slide(new Vector3(-1, 0, 0)));
	}

	public void MoveLeft()
	{
		StartCoroutine(Slide(new Vector3(1, 0, 0)));
	}

	public void MoveDown()
	{
		StartCoroutine(Slide(new Vector3(0, 1, 0)));
	}

	public void MoveUp()
	{
		StartCoroutine(Slide(new Vector3(0, -1, 0)));
	}

	// Plays the tutorial movie on the device's player. From the Info button (fade true) the menu
	// fades out before it and back in after it; a story start has already faded out.
	public IEnumerator Tutorial(bool fade)
	{
		if (fade)
			yield return fader.StartCoroutine(fader.FadeOut());
		iPhoneUtils.PlayMovie("tutorial.m4v", Color.black, iPhoneMovieControlMode.CancelOnTouch);
		yield return null;
		if (fade)
			yield return fader.StartCoroutine(fader.FadeIn());
	}

	// One screen (a GUI width or height) in 0.8 s of real time, within the second that callers
	// wait before ActivateScreen; real time, so the pause menu slides too.
	private IEnumerator Slide(Vector3 by)
	{
		Vector3 from = transform.position;
		float start = Time.realtimeSinceStartup;
		float t = 0;
		while (t < 1)
		{
			t = Mathf.Clamp01((Time.realtimeSinceStartup - start) / 0.8f);
			transform.position = from + by * t;
			yield return null;
		}
	}
}
