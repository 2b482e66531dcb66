/*
 * Every frame, moves each mesh vertex along its entry in finalNormals at 2 units per second with
 * no end. finalNormals must be supplied from outside and must have an entry for each vertex.
 */
using UnityEngine;
using System;

[System.Serializable] public class TEMPBlowUpBasic : MonoBehaviour
{
	Mesh mesh;
	Vector3[] vertices = new Vector3[0];
	Vector3[] normals = new Vector3[0];
	public Vector3[] finalNormals = new Vector3[0];
	public virtual void Start ()
	{
		MeshFilter meF = ((MeshFilter) this.GetComponent(typeof(MeshFilter)));
		mesh = meF.mesh;
		vertices = mesh.vertices;
		normals = mesh.normals;
	}

	public virtual void Update ()
	{
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] += finalNormals[i] * 2.0F * Time.deltaTime;
		}
		mesh.vertices = vertices;
	}
}
