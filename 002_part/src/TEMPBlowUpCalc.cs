/*
 * Smooths normals by grouping vertices that share a position and giving each group its normalised
 * average normal. It then inflates the mesh along these normals at 2 units per second every frame,
 * so split faces stay joined.
 */
using UnityEngine;
using System;

[System.Serializable] public class TEMPBlowUpCalc : MonoBehaviour
{
	public Mesh mesh;
	public Vector3[] vertices = new Vector3[0];
	public Vector3[] normals = new Vector3[0];
	public Vector3[] finalNormals = new Vector3[0];
	public virtual void Start ()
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
		normals = mesh.normals;
		// groups holds a group id per vertex, starting at 1; 0 means not yet assigned.
		int[] groups = new int[vertices.Length];
		int final = 0;
		for (int i = 0; i < vertices.Length; i++)
		{
			for (int j = 0; j < vertices.Length; j++)
			{
				// A vertex gets a new id only if no earlier vertex at the same position has
				// already claimed it.
				if (groups[i] == 0)
				{
					final++;
					groups[i] = final;
				}
				if (i != j)
				{
					// Vertices at the origin are never merged, so each keeps its own normal.
					if (vertices[i] == vertices[j] && vertices[i] != Vector3.zero) 
					{
						groups[j] = groups[i];
					}
					// Logs one line for each ordered pair of distinct vertices, n*(n-1) in all; 24
					// vertices give 552 lines.
					print(i + ", " + j + ":" + vertices[j] + " (" + groups[j] + ")");
				}
			}
		}
		// finalNormals points to the same array as normals. This works because each group's sum is
		// complete before its entries are overwritten.
		finalNormals = normals;
		for (int i = 1; i <= final; i++)
		{
			Vector3 tempN = Vector3.zero;
			float count = 0;
			for (int j = 0; j < groups.Length; j++)
			{
				if (groups[j] == i)
				{
					tempN += normals[j];
					count++;
				}
			}
			if (count > 0)
			{
				// For example, (0,1,0) and (1,0,0) average to (0.5,0.5,0), which normalises to
				// about (0.707,0.707,0).
				tempN /= count;
			}
			tempN.Normalize();
			for (int j = 0; j < groups.Length; j++)
			{
				if (groups[j] == i)
				{
					finalNormals[j] = tempN;
				}
			}
		}
		print ("####### INITIALIZATION DONE #######");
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
