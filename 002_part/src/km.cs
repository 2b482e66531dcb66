/*
 * When RelayMessage is called, it sends the method name in message, with no argument, to target
 * through SendMessage. message starts as FunctionName until it is set.
 */
using System;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class km : MonoBehaviour
{
	public GameObject target;
	public string message;
	public km() {
		message = "FunctionName";
	}

	public virtual void RelayMessage() {
		target.SendMessage(message);
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
