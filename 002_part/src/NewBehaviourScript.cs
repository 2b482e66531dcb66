/*
 * Declares an empty serializable Unity component whose only method, Main, does nothing.
 */
using UnityEngine;
 
[System.Serializable]
public class NewBehaviourScript : MonoBehaviour {
	public void Main() {}
}
