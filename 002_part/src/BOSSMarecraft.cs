/*
 * Runs a boss that shows one of five state objects at a time and fires unicorn enemies in waves
 * until it is dead. StartBossBattle shows states 0 and then 4, then loops LaunchWave, which
 * switches to state 2 around each LaunchUnicorn call and back to 0. After each wave the boss shows
 * state 3 and rests, and the next wave rests longer and spawns faster.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BOSSMarecraft : BOSS
{

	public GameObject[] bossState = new GameObject[5];

	public int currentBossState;
	public GameObject unicornPrefab;
	
	public override void Start()
	{
		avatar.SetVerticalCameraMovement(false);
		avatar.cameraPivot.rotation = Quaternion.Euler(7.5f, avatar.cameraPivot.eulerAngles.y, avatar.cameraPivot.eulerAngles.z);
		
		print("Boss Battle Over!");
	}
	
	public override IEnumerator StartBossBattle()
	{
		SwitchState(0);
		yield return new WaitForSeconds(2);
		SwitchState(4);
		yield return new WaitForSeconds(.5f);
		
		print("Boss Battle Started");
		float pauseTime = 4.0f;
		float uniSpawnRate = 4.3f;

		while (!dead)
		{
			// Range(8, 21) on ints gives 8 to 20 unicorns. Wave one spawns every 4.3 s and rests
			// 4.0 s; wave two spawns every 4.25 s and rests 4.999 s.
			yield return StartCoroutine(LaunchWave(uniSpawnRate, UnityEngine.Random.Range(8, 21)));
			SwitchState (3);
			if (!dead) yield return new WaitForSeconds(pauseTime);
			pauseTime += .999f;
			uniSpawnRate -= .05f;
		}
		
		print("Boss Defeated!");
	}
	
	public override IEnumerator LaunchWave(float spawnRate, int launchCount)
	{
		SwitchState (0);
		for (int i = 0; i < launchCount; i++)
		{
			if (dead)
			{
				break;
			}
			SwitchState(2);
			LaunchUnicorn ();
			// Each spawn interval is split in half between state 2 and state 0.
			yield return new WaitForSeconds(spawnRate * .5f);
			SwitchState(0);
			yield return new WaitForSeconds(spawnRate * .5f);
		}
	}
	
	public override void SwitchState(int newState)
	{
		currentBossState = newState;
		// Only the renderer at newState is enabled; each bossState slot must hold an object with a
		// renderer for this loop to run.
		for (int i = 0; i < bossState.Length; i++)
		{
			if (i == currentBossState)
				bossState[i].renderer.enabled = true;
			else
				bossState[i].renderer.enabled = false;
		}
	}
	
	public override void LaunchUnicorn()
	{
		// Spawns at the shown state object, which is state 2 when called from LaunchWave.
		GameObject unicornClone = (GameObject)Instantiate(unicornPrefab, bossState[currentBossState].transform.position, Quaternion.identity);
		
		//Mirror sometimes
		if (UnityEngine.Random.Range(0, 100) > 50)
		{
			// Range(0, 100) > 50 flips x on 49 of 100 rolls.
			unicornClone.transform.localScale = new Vector3(unicornClone.transform.localScale.x * -1, unicornClone.transform.localScale.y, unicornClone.transform.localScale.z);
		}
		
		unicornClone.transform.parent = nmeGroup;
		UnicornScript US = (UnicornScript)unicornClone.GetComponent("UnicornScript");
		US.avatar = avatar;
	}
	
	public override void DamageAnim()
	{
		SwitchState(1);
	}
	
	public override void HurtPlayer()
	{
		avatar.Hurt(25);
	}
	
	public override void Main(){}
}
