/*
 * When a giant parent touches a Stopper-tagged collider, the parent waits and sends
 * YoureBlockingMe to that collider's parent.
 */
using System;
using UnityEngine;

[System.Serializable] public class Stopper : MonoBehaviour
{
	public EnemyController myParent;
	public virtual void OnTriggerEnter (Collider other)
	{
		if (myParent.giant && other.CompareTag("Stopper"))
		{
			myParent.Wait();
			other.transform.parent.SendMessage("YoureBlockingMe", myParent);
		}
	}
}
