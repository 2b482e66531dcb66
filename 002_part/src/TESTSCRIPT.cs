/*
 * Prints ratio plus offset at start, which with offset 0 is 0.45454547.
 */
using System;
using UnityEngine;

[System.Serializable] public class TESTSCRIPT : MonoBehaviour
{
	public virtual void Start ()
	{
		float output = 0;
		int len = 44;
		int width = 80;
		int barrier = 3;
		int barrierlen = 15;
		float ratio = 0.45454547F;
		float offset = 0;
		output += ratio + offset;
		print (output);
	}
}
