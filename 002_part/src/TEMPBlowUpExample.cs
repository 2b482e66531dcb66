/*
 * Every frame, reads the mesh again and pushes each vertex along its own stored normal at 2 units
 * per second. Vertices that share a position but have different normals drift apart.
 */
using UnityEngine;
using System;

[System.Serializable] public class TEMPBlowUpExample : MonoBehaviour
{
	public virtual void Update ()
	{
		MeshFilter meF = ((MeshFilter) this.GetComponent(typeof(MeshFilter)));
		Mesh mesh = null;
		if (meF)
		{
			mesh = meF.mesh;
		}
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] += normals[i] * 2.0F * Time.deltaTime;
		}
		mesh.vertices = vertices;
	}
}
