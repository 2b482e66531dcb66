/*
 * Darkens the enemy's current LOD renderer for half a second, starts its Die coroutine, then keeps
 * writing the darkened color for duration seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BurnToDeath : MonoBehaviour
{
	public float duration = 3;
	public float endSize = 3;
	public EnemyController EC;
	
	public IEnumerator StartEffect()
	{
		print(EC.gameObject.name + ": I'm burning!");
		float posMulti = 5;
		if(EC.giant)
			posMulti = 10;
		float colMulti = 1.6f;
		
		Color col = EC.LODLevels[EC.currentLODLevel].renderer.material.color;
		float startTime = Time.time;
		
		// At 1.6 per second, the half second lowers each channel by about 0.8.
		while(Time.time - startTime < .5f)
		{
			// fade from black
			col -= new Color(Time.deltaTime * colMulti,Time.deltaTime * colMulti,Time.deltaTime * colMulti);
			EC.LODLevels[EC.currentLODLevel].renderer.material.color = col;
			yield return null;
		}
		
		EC.StartCoroutine(EC.Die(1));
		startTime = Time.time;
				
		while(Time.time - startTime < duration)
		{
			// The color is set on whichever LOD level is current in each frame, so a level switch
			// keeps the dark tint.
			EC.LODLevels[EC.currentLODLevel].renderer.material.color = col;
			yield return null;
		}
		
		yield return new WaitForSeconds(.02f);
		
		
	}
}
