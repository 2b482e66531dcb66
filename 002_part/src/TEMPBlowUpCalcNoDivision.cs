/*
 * Works like TEMPBlowUpCalc but without logging the finish. It groups vertices by shared position,
 * which the origin is excluded from, and gives each group the normalised sum of its normals. It
 * then pushes the vertices outward along those normals at 2 units per second.
 */
using System;
using UnityEngine;

[System.Serializable] public class TEMPBlowUpCalcNoDivision : MonoBehaviour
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
		// A group id of 0 marks a vertex not yet assigned; ids start at 1, and final ends as the
		// number of groups.
		int[] groups = new int[vertices.Length];
		int final = 0;
		for (int i = 0; i < vertices.Length; i++)
		{
			for (int j = 0; j < vertices.Length; j++)
			{
				if (groups[i] == 0)
				{
					final++;
					groups[i] = final;
				}
				if (i != j)
				{
					if (vertices[i] == vertices[j] && vertices[i] != Vector3.zero) 
					{
						groups[j] = groups[i];
					}
					print(i + ", " + j + ":" + vertices[j] + " (" + groups[j] + ")");
				}
			}
		}
		// Assigning the array makes finalNormals and normals share storage, but each group's sum
		// is finished before it is written back.
		finalNormals = normals;
		for (int i = 1; i <= final; i++)
		{
			Vector3 tempN = Vector3.zero;
			for (int j = 0; j < groups.Length; j++)
			{
				if (groups[j] == i)
				{
					tempN += normals[j];
				}
			}
			// Summing without dividing keeps the same direction. (0,1,0) plus (1,0,0) gives
			// (1,1,0), which normalises to about (0.707,0.707,0). Opposite normals that sum to
			// zero leave a zero vector, so those vertices stay put.
			tempN.Normalize();
			for (int j = 0; j < groups.Length; j++)
			{
				if (groups[j] == i)
				{
					finalNormals[j] = tempN;
				}
			}
		}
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
