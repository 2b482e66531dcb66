// Stand-in for the outside leaderboard and sign-in plugin whose object the game sends its scores and
// achievements to (GameController.openFeint, endScreenController) and whose dashboard the full build's
// main-menu slot opens (MainMenu.OpenFeintStuff). The plugin and its service are not rebuilt: this
// receiver only writes down what it was sent, and opens no dashboard.
using System.Collections.Generic;
using UnityEngine;

public class Leaderboard : MonoBehaviour
{
	public List<string> Calls = new List<string>();

	void Record(string call)
	{
		print("Leaderboard: " + call);
		Calls.Add(call);
	}

	public void SubmitScore(int score) { Record("SubmitScore " + score); }
	public void SubmitScore2(float score) { Record("SubmitScore2 " + score); }
	public void SubmitScore3(int score) { Record("SubmitScore3 " + score); }
	public void SendChallenge() { Record("SendChallenge"); }
	public void UnlockAchievement(string id) { Record("UnlockAchievement " + id); }
	public void LaunchOpenFeint() { Record("LaunchOpenFeint"); }
}
