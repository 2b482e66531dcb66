/*
 * Runs a survival wave in which zombies spawn at random points about once a second, using counters
 * kept on GameController, until a total set by difficulty has spawned; the wave ends once none
 * remain on screen. StartBossBattle handles the pacing, while SpawnZombie keeps to the on-screen
 * cap and sets up each new enemy. Update can start the wave again, and the gizmo draws four spawn
 * rectangles in the editor.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BOSSZombieland : BOSS
{

	public GameController GC;
	public int phase;
	public GameObject[] enemyPrefabs = new GameObject[2];
	public Transform[] spawnpoints = new Transform[20];
	
	public bool restart;
	
	public Rect[] spawnArea = new Rect[4];
	public float yVal = 10;
	
	public int waveLengthNumEnemies = 500;
	
	public override void Start()
	{
		if (!GC)
		{
			// Without an assigned GameController, it is taken from the object tagged Finish.
			GameObject temp = GameObject.FindWithTag("Finish");
			GC = (GameController)temp.GetComponent("GameController");
		}
	}
	
	public override IEnumerator StartBossBattle()
	{
		print("Boss Battle Started");
		yield return new WaitForSeconds(1);
		
		//Easy and hard difficulty change how many zombies the wave lasts
		if (GC.difficulty == 0)
		{
			// Difficulty 0 gives 325 spawns, 2 gives 800, and any other value keeps 500.
			waveLengthNumEnemies = 325;
		}
		else if (GC.difficulty == 2)
		{
			waveLengthNumEnemies = 800;
		}
		
		float spawnRate = 1.0f;
		
		// numSpawned grows only when SpawnZombie passes its cap check, so a full screen delays the
		// wave instead of using up its count.
		while (GC.numSpawned < waveLengthNumEnemies)
		{
			// While spawning is paused, the check repeats every 0.5 s.
			while (GC.pauseSpawning)
				yield return new WaitForSeconds(.5f);
			SpawnZombie();
			
			yield return new WaitForSeconds(spawnRate);
		}
		
		print("Spawning for this wave over!");
		
		// Checks every 0.1 s until the on-screen count reaches zero.
		while (GC.numEnemies > 0)
			yield return new WaitForSeconds(.1f);
		
		print("Boss Defeated!");
	}
	
	//Note that this overrides SpawnZombie in BOSS
	public override void SpawnZombie()
	{
		//Make sure there aren't too many zombies
		if (GC.numEnemies < GC.maxNumEnemiesOnScreen)
		{
			//Increase the number of enemies on screen
			GC.numEnemies += 1;
			GC.numSpawned += 1;
			
			//Create a random zombie in the spawn points in the group
			GameObject newEnemy = (GameObject)Instantiate(enemyPrefabs[UnityEngine.Random.Range(0, enemyPrefabs.Length)],
				spawnpoints[UnityEngine.Random.Range(0, spawnpoints.Length)].position, Quaternion.identity);
			newEnemy.transform.parent = GC.enemyGroup;
			
			//Some properties of the zombie depend on a few variables
			//that are defined in GameController, so transfer them here
			EnemyController EC = (EnemyController)newEnemy.GetComponent("EnemyController");
			EC.GC = GC;
			EC.AudioController = GC.AudioController;
			EC.level = GC.Level;
			// Scales by a random factor: with maxEnemySizeVar 0.2 and a roll of 0.1, a scale of 1
			// becomes 1.1.
			newEnemy.transform.localScale += newEnemy.transform.localScale * (UnityEngine.Random.Range(-GC.maxEnemySizeVar, GC.maxEnemySizeVar));
			
			//Mirror sometimes
			if (UnityEngine.Random.Range(0, 100) > 50)
			{
				// Range(0, 100) > 50 flips x on 49 of 100 rolls.
				newEnemy.transform.localScale = new Vector3(newEnemy.transform.localScale.x * -1, newEnemy.transform.localScale.y, newEnemy.transform.localScale.z);
			}
			
			// The formula starts at 1.2, adds up to 0.16 as the wave number grows against the
			// stage's wave count (or the survival count), and adds 0.185 per stage.
			if (!GC.survivalMode)
				EC.speed = 1.2f + (GC.wave/GC.numWaves[GC.stage]) * .16f + (GC.stage * .185f);
			else
				EC.speed = 1.2f + (GC.wave/GC.numWavesSurvival) * .16f + (GC.stage * .185f);
			
			if (EC.speed > 4.0f)
				EC.speed = 4.0f;
			
			EC.speed = 1;
			
			// StartUp runs only after GC, audio, level and speed are set on the enemy.
			EC.StartCoroutine(EC.StartUp());
		}
	}
	
	public override void Update()
	{
		if (restart)
		{
			restart = false;
			StartCoroutine (StartBossBattle());
		}
	}
	
	public override void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		
		for (int i = 0; i < 4; i += 1)
		{
			// Rect x and y map to world x and z, so each rectangle is drawn flat at height yVal;
			// the loop reads four entries of spawnArea.
			Gizmos.DrawLine(new Vector3(spawnArea[i].x, yVal, spawnArea[i].y), new Vector3(spawnArea[i].x + spawnArea[i].width, yVal, spawnArea[i].y));
			Gizmos.DrawLine(new Vector3(spawnArea[i].x, yVal, spawnArea[i].y), new Vector3(spawnArea[i].x, yVal, spawnArea[i].y + spawnArea[i].height));
			Gizmos.DrawLine(new Vector3(spawnArea[i].x + spawnArea[i].width, yVal, spawnArea[i].y), new Vector3(spawnArea[i].x + spawnArea[i].width, yVal, spawnArea[i].y + spawnArea[i].height));
			Gizmos.DrawLine(new Vector3(spawnArea[i].x, yVal, spawnArea[i].y + spawnArea[i].height), new Vector3(spawnArea[i].x + spawnArea[i].width, yVal, spawnArea[i].y + spawnArea[i].height));
		}
	}
	
	public override void Main()
	{}
}
