/*
 * Sets up the movie menu by greying out locked movie buttons, and plays a cutscene by spawning a
 * player object for each movie and waiting for it to finish.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MovieMenuInit : MonoBehaviour
{
		public MouseControl MovieButtons;
		public MouseControl BackButton;
		public GameObject moviePlayerPrefab;
		public bool movieTime;
		public Fader fader;
		public AudioController AC;
	
		public virtual void Awake()
		{
				PlayerPrefs.SetInt("Tutorial", 1);
				// A button stays active if PlayerPrefs has a key equal to its name, or if the
				// DebugGodMode key is present.
				foreach (Button button in MovieButtons.buttonArray) {
						if (PlayerPrefs.HasKey(button.name) || PlayerPrefs.HasKey("DebugGodMode"))
								button.isGrey = false;
						else
								button.isGrey = true;
						Debug.Log(button.name);
						button.Initialize();
				}
		}

		public virtual IEnumerator Back()
		{
				AC.PlaySound(0);
				// Waiting on the fade keeps the level from loading until the fade-out coroutine
				// completes.
				yield return fader.StartCoroutine(fader.FadeOut());
				Application.LoadLevel(1);
		}

		public virtual void Play()
		{
				AC.PlaySound(0);

				foreach (Button button in MovieButtons.buttonArray) {
						// Every button whose rect contains the mouse starts a movie, so
						// overlapping rects would start several at once.
						if (button.activeAreaRect.Contains(Input.mousePosition)) {
								StartCoroutine(PlayMovie(button.name));
						}
				}
		}

		public virtual IEnumerator PlayLoss()
		{
				AC.PlaySound(0);
				string[] mLossArray = new string[]{"end_loss.mp4", "BearberShop_loss.mp4", "Bearzerker_loss.mp4", "Marecraft_loss.mp4", "Colbear_loss.mp4", "Colbear_loss2.mp4", "Zombies_loss.mp4"};
				// Plays the loss movies one after another, each in its own player.
				foreach (string mLoss in mLossArray) {
						yield return StartCoroutine(PlayMovie(mLoss));
				}

		}

		public virtual IEnumerator PlayMovie(string fname)
		{
				GameObject mP = (GameObject)Instantiate(moviePlayerPrefab, Vector3.zero, Quaternion.identity);
				MoviePlayer mPC = (MoviePlayer)mP.GetComponent("MoviePlayer");
				yield return mPC.StartCoroutine(mPC.PlayMovie(fname));
				print("Back from Cutscene!");
		}
		public virtual void Main(){}
}
