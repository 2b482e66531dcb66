/*
 * RelayMessage calls the method named by message on the target's components, passing val as the
 * single argument. target must be assigned.
 */
using System;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class RelayMessagePlusArg : MonoBehaviour
{
	public GameObject target;
	public string message;
	public int val;
	public RelayMessagePlusArg() {
		message = "FunctionName";
	}

	public virtual void RelayMessage() {
		target.SendMessage(message, val);
	}

	public virtual void Main() {
	}
}
#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
