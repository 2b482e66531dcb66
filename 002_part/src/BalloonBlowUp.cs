/*
 * Inflates the mesh of obj and darkens its color over duration seconds, then spawns an area damage
 * object and destroys this object. Start caches the mesh vertices and launches StartEffect, which
 * changes scale, color and the cached vertex array each frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BalloonBlowUp : MonoBehaviour
{
	public GameObject obj;
	private Mesh mesh;
	private Vector3[] vertices = new Vector3[0];
	/// <summary>
	/// Must hold at least one direction per mesh vertex, because StartEffect indexes it with every
	/// vertex index.
	/// </summary>
	public Vector3[] finalNormals = new Vector3[0];

	public float duration = 2; 
	public float startTime;
	public bool on = false;
	
	public WeaponController WeaponController;

	public void Start()
	{
		// vertices
		MeshFilter filter = (MeshFilter)obj.GetComponent(typeof(MeshFilter));
		if (filter)
			mesh = filter.mesh;
		else print("WARNING! THIS SHOULD NOT HAPPEN: No mesh found!");
		vertices = mesh.vertices;
		
		on = true;
		startTime = Time.time;

		StartCoroutine(StartEffect());
	}
	
	public IEnumerator StartEffect()
	{
		
		float startSpeed = .4f;
		float outSpeed = .6f;
		float mask = .35f;
		Color col = obj.renderer.material.color;
		
		float startT = Time.time;
		while(Time.time - startT < duration)
		{
			//scale scale
			Vector3 scale = transform.localScale;
			// A negative x scale marks a mirrored object, so it grows away from zero on that side
			// too; over the default 2 seconds each axis grows by about 0.8.
			if(scale.x >= 0)
				scale.x = scale.x + Time.deltaTime * startSpeed ;
			else
				scale.x = scale.x - Time.deltaTime * startSpeed ;
				
			scale.y = scale.y + Time.deltaTime * startSpeed ;
			scale.z = scale.z + Time.deltaTime * startSpeed ;
			transform.localScale = scale;
		
			//decrease alpha
			col -= new Color(Time.deltaTime * mask,Time.deltaTime * mask,Time.deltaTime * mask);
			obj.renderer.material.color = col;
			
			//inflate mesh 
			for(int i=0; i<vertices.Length; i++)
			   vertices[i] += finalNormals[i] * outSpeed * Time.deltaTime;
			 
			mesh.vertices = vertices;
			
			yield return null;
		}
		//Kabooooom
		GameObject go = (GameObject)Instantiate(WeaponController.areaDamagePrefab,transform.position - new Vector3(0,200,0), Quaternion.identity);
		AreaDamageSphere ADS = (AreaDamageSphere)go.GetComponent("AreaDamageSphere");
		ADS.explosionColor =  Color.black; 
		ADS.waitTime = .02f; 
		yield return new WaitForSeconds(.02f);
		
		Destroy(gameObject);

	}
	
}
