/*
 * Keeps a running integer score. Add uses checked arithmetic, so passing int.MaxValue throws
 * OverflowException instead of wrapping. Display shows any given string and does not format the
 * score.
 */
using System;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class ScoreController : MonoBehaviour
{
	public int score;
	public GUIText scoreText;
	public ScoreController() {
	}

	public virtual void Update() {
	}

	public virtual void Add(int amount) {
		score = checked(score + amount);
	}

	public virtual void Display(string str) {
		scoreText.text = str;
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
