/*
 * Holds an inspector-set list of movie name strings that starts empty; no shown method reads it.
 */
using System;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class PlayAllMovies : MonoBehaviour
{
	public string[] movies;
	public PlayAllMovies() {
		movies = new string[0];
	}

	public virtual void Start() {
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
