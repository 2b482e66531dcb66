/*
 * Plays a cutscene video from a fixed device folder, marks it as shown, and, without the full
 * version flag, sends two ending movies on to the credits scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MoviePlayer : MonoBehaviour
{
    public FadeFromBlackGUITextureAndDestroyGameObject fader;
    public float fadeInLength;
    public float fadeOutLength;
    
    public MoviePlayer()
    {
        fadeInLength = 1f;
        fadeOutLength = 1f;
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Yields on PlayMovieNow as a nested coroutine, so callers wait for it to finish.
    /// </summary>
    public virtual IEnumerator PlayMovie(string filename)
    {
        Debug.Log("I\'mma firin my movie player");
        yield return StartCoroutine(PlayMovieNow(filename));
    }

    public virtual IEnumerator PlayMovieNow(string filename)
    {
        Debug.Log("I\'mma firin my movie player");
        // Played marker keyed by file name.
        PlayerPrefs.SetInt(filename, 1);
        iPhoneUtils.PlayMovieURL("/sdcard/data/battlebears1/videos/" + filename, Color.black, iPhoneMovieControlMode.CancelOnTouch);
        // A missing key reads as 0, so an unset flag counts as not full.
        if (PlayerPrefs.GetInt("Full Version") == 0)
            if (filename == "Bearzerker_loss.mp4" || filename == "cutScene03_FINAL.mp4")
            {
                yield return new WaitForSeconds(1);
                Application.LoadLevel("Credits");
            }
    }

    public virtual void Main()
    {
    }
}
