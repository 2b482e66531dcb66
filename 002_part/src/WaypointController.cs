/*
 * Keeps a marker dropped onto the first surface below it and tells an Enemy-tagged object whose
 * child enters its trigger to go on with a "NextWaypoint" message.
 */
using System;
using UnityEngine;

[Serializable]
public class WaypointController : MonoBehaviour
{
	public string gizmo = "spawnpoint.psd";

	public virtual void Awake()
	{
		RaycastHit hit = default(RaycastHit);
		// The ray starts ten units below the placed position and casts straight down, so the
		// marker snaps to the first collider under that point; with no hit it stays put.
		if (Physics.Raycast(base.transform.position - new Vector3(0f, 10f, 0f), -Vector3.up, out hit))
		{
			base.transform.position = hit.point;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawIcon(base.transform.position, gizmo);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.transform.parent != null && other.transform.parent.CompareTag("Enemy"))
		{
			other.transform.parent.SendMessage("NextWaypoint");
		}
	}
}
