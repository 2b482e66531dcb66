/*
 * After a one-second delay, grows the object, fades its material colour and pushes each mesh
 * vertex along finalNormals for duration seconds, then destroys the object. finalNormals is never
 * filled here and needs an entry for every vertex.
 */
using System;
using UnityEngine;

[System.Serializable] public class TEMPBlowUp : MonoBehaviour
{
	public Mesh mesh;
	public Vector3[] vertices = new Vector3[0];
	public Vector3[] finalNormals = new Vector3[0];
	public float duration = 2.0F;
	public float startTime;
	public bool on;
	public virtual System.Collections.IEnumerator Start ()
	{
		MeshFilter meF = ((MeshFilter) this.GetComponent(typeof(MeshFilter)));
		if (meF)
		{
			mesh = meF.mesh;
		}
		else
		{
			print("WARNING! THIS SHOULD NOT HAPPEN: No mesh found!");
		}
		vertices = mesh.vertices;
		yield return new WaitForSeconds(1.0F);
		on = true;
		// startTime is only recorded here; StartEffect times itself from its own effectStart.
		startTime = Time.time;
		StartCoroutine(StartEffect());
	}

	public virtual void Update ()
	{
	}

	public virtual System.Collections.IEnumerator StartEffect ()
	{
		float growSpeed = 0.5F;
		float pushSpeed = 0.5F;
		float fadeSpeed = 0.3F;
		Color color = renderer.material.color;
		float effectStart = Time.time;
		while (Time.time - effectStart < duration)
		{
			// At growSpeed 0.5 over the default 2 second duration, the scale grows by about 1 on
			// each axis.
			transform.localScale += Vector3.one * growSpeed * Time.deltaTime;
			color -= new Color(Time.deltaTime * fadeSpeed, Time.deltaTime * fadeSpeed, Time.deltaTime * fadeSpeed);
			renderer.material.color = color;
			for (int i = 0; i < vertices.Length; i++)
			{
				// With pushSpeed 0.5, each vertex moves about 1 unit along its normal over 2
				// seconds.
				vertices[i] += finalNormals[i] * pushSpeed * Time.deltaTime;
			}
			// The vertex array is a copy, so it must be written back for the mesh to change.
			mesh.vertices = vertices;
			yield return null;
		}
		UnityEngine.Object.Destroy(gameObject);
	}
}
