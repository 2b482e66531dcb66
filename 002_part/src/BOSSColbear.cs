/*
 * Runs a scripted boss fight in which clips on the boss and on the current stage object play
 * together, and damage-taker components are switched on only during set windows of each clip.
 * Start gets the stage object through the LevelController on the object named SCENE, makes every
 * clip play once, attaches RelayMessage events to the four attack clips and fixes the camera
 * pitch. StartBossBattle then runs as a coroutine in three phases: random foot stomps while health
 * stays above 650, a single pickup, and a slap, idle, idle, crush cycle until dead. Update can
 * start the battle again when restart is set.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BOSSColbear : BOSS
{

	public GameObject boss;
	public AudioController AC;

	public string animIdle;
	public string animHandSlap;
	public string animHandInjury;
	public string animHandCrush;
	public string animLeftInjury;
	public string animLeftStomp;
	public string animMouthInjury;
	public string animPickup;
	public string animRightInjury;
	public string animRightStomp;
	public string animSlapInjury;
	
	//It's not so much Colbear's stuff as LevelController's stuff
	public GameObject level;
	public string animEIdle;
	public string animEHandSlap;
	public string animEHandInjury;
	public string animEHandCrush;
	public string animEMouthInjury;
	public string animEPickup;

	public int soundIdle;
	public int soundHandSlap;
	public int soundHandInjury;
	public int soundHandCrush;
	public int soundLeftInjury;
	public int soundLeftStomp;
	public int soundMouthInjury;
	public int soundPickup;
	public int soundRightInjury;
	public int soundRightStomp;
	public int soundSlapInjury;
	public int soundYell;
	
	public DamageTakerColbear DTLeftFoot;
	public DamageTakerColbear DTRightFoot;
	public DamageTakerColbear DTHand;
	public DamageTakerColbear DTHandSlap;
	public DamageTakerColbear DTLeftEye;
	public DamageTakerColbear DTRightEye;
	public DamageTakerColbear DTMouth;
	
	public int numStompAttackRounds = 2;
	
	public bool restart;
	
	public override void Start()
	{
		GameObject SC = GameObject.Find("SCENE");
		LevelController LC = (LevelController)SC.GetComponent("LevelController");
		// Every level clip set up below is looked up on this object, so the SCENE object and its
		// LevelController must exist when Start runs.
		level = LC.currentStageGameObject;

		// WrapMode.Once lets each clip stop at its end, which the battle loops need because they
		// wait on animation.isPlaying turning false.
		boss.animation[animIdle].wrapMode = WrapMode.Once;
		boss.animation[animHandSlap].wrapMode = WrapMode.Once;
		boss.animation[animHandInjury].wrapMode = WrapMode.Once;
		boss.animation[animHandCrush].wrapMode = WrapMode.Once;
		boss.animation[animLeftInjury].wrapMode = WrapMode.Once;
		boss.animation[animLeftStomp].wrapMode = WrapMode.Once;
		boss.animation[animMouthInjury].wrapMode = WrapMode.Once;
		boss.animation[animPickup].wrapMode = WrapMode.Once;
		boss.animation[animRightInjury].wrapMode = WrapMode.Once;
		boss.animation[animRightStomp].wrapMode = WrapMode.Once;
		boss.animation[animSlapInjury].wrapMode = WrapMode.Once;
		
		level.animation[animEIdle].wrapMode = WrapMode.Once;
		level.animation[animEHandSlap].wrapMode = WrapMode.Once;
		level.animation[animEHandInjury].wrapMode = WrapMode.Once;
		level.animation[animEHandCrush].wrapMode = WrapMode.Once;
		level.animation[animEMouthInjury].wrapMode = WrapMode.Once;
		level.animation[animEPickup].wrapMode = WrapMode.Once;
		
		// One event object is reused, and only its time changes before each AddEvent, so each
		// attack clip calls RelayMessage at its own moment.
		AnimationEvent animEvent = new AnimationEvent();
		
		animEvent.functionName = "RelayMessage";
		animEvent.time = 3.23f;
		boss.animation[animLeftStomp].clip.AddEvent(animEvent);
		animEvent.time = 3.45f;
		boss.animation[animRightStomp].clip.AddEvent(animEvent);
		animEvent.time = 3.73f;
		boss.animation[animHandSlap].clip.AddEvent(animEvent);
		animEvent.time = 3.1f;
		boss.animation[animHandCrush].clip.AddEvent(animEvent);

		avatar.SetVerticalCameraMovement(false);
		avatar.cameraPivot.rotation = Quaternion.Euler(6.6f, avatar.cameraPivot.eulerAngles.y, avatar.cameraPivot.eulerAngles.z);
		
		print("Boss Battle Over!");
	}
	
	public override IEnumerator StartBossBattle()
	{
		yield return new WaitForSeconds(4);

		print("Boss Battle Started");
		while (health > 650)
		{
			// Range(0, 10) on ints gives 0 to 9, so 5 to 9 picks the left stomp and 0 to 4 the
			// right, half the time each.
			if (UnityEngine.Random.Range(0, 10) >= 5)
			{
				if (!dead)
				{
					boss.animation.Stop();
					boss.animation.Play(animLeftStomp);
					AC.PlayBackgroundSound(soundLeftStomp);
					// The foot hurts only from 2.8 s to the clip's end; for a 4 s clip that is a
					// 1.2 s window.
					yield return new WaitForSeconds(2.8f);
					DTLeftFoot.on = true;
					yield return new WaitForSeconds(boss.animation[animLeftStomp].clip.length - 2.8f);
					DTLeftFoot.on = false;
					// Waits for the stomp clip to finish before the next stomp is chosen.
					while (boss.animation.isPlaying)
						yield return null;
				}
			}
			else
			{
				if (!dead)
				{
					boss.animation.Play(animRightStomp);
					AC.PlayBackgroundSound(soundRightStomp);
					yield return new WaitForSeconds(2.8f);
					DTRightFoot.on = true;
					yield return new WaitForSeconds(boss.animation[animRightStomp].clip.length - 2.8f);
					DTRightFoot.on = false;
					while (boss.animation.isPlaying)
						yield return null;
				}
			}
		}
		// Reached once health is 650 or less; the pickup plays on boss and stage together, and the
		// weak spots stay hidden until the slap cycle opens them.
		if (!dead)
		{
			boss.animation.Play(animPickup);
			Debug.Log(animEPickup);
			level.animation.Play(animEPickup);
			AC.PlayBackgroundSound(soundPickup);
			while (boss.animation.isPlaying)
				yield return null;
			DTMouth.on = false;
			DTLeftEye.on = false;
			DTRightEye.on = false;

			// The flag stays set through the hand phase and is deleted after the loop below ends.
			PlayerPrefs.SetInt("AlternateDeath", 1);
		}
		while (!dead)
		{
			boss.animation.Play(animHandSlap);
			level.animation.Play(animEHandSlap);
			AC.PlayBackgroundSound(soundHandSlap);
			// The slap hazard opens 3.3 s in and closes once the rest of the clip's length has
			// passed.
			yield return new WaitForSeconds(3.3f);
			DTHandSlap.on = true;
			yield return new WaitForSeconds(boss.animation[animHandSlap].clip.length - 3.3f);
			DTHandSlap.on = false;
			while (boss.animation.isPlaying)
				yield return null;
			boss.animation.Play(animIdle);
			level.animation.Play(animEIdle);
			AC.PlayBackgroundSound(soundIdle);
			yield return new WaitForSeconds(2);
			// Mouth and eyes stay open from 2 s into the first idle until the second idle ends, so
			// they can be hit for two idle clips minus 2 s.
			DTMouth.on = true;
			DTLeftEye.on = true;
			DTRightEye.on = true;
			yield return new WaitForSeconds(boss.animation[animIdle].clip.length - 2);
			while (boss.animation.isPlaying)
				yield return null;
			boss.animation.Play(animIdle);
			level.animation.Play(animEIdle);
			AC.PlayBackgroundSound(soundIdle);
			yield return new WaitForSeconds(2);
			yield return new WaitForSeconds(boss.animation[animIdle].clip.length - 2);
			while (boss.animation.isPlaying)
				yield return null;
			DTMouth.on = false;
			DTLeftEye.on = false;
			DTRightEye.on = false;
			// Skips the crush if the boss died while the weak spots were open.
			if (dead) break;

			boss.animation.Play(animHandCrush);
			level.animation.Play(animEHandCrush);
			AC.PlayBackgroundSound(soundHandCrush);
			yield return new WaitForSeconds(3);
			DTHand.on = true;
			yield return new WaitForSeconds(boss.animation[animHandCrush].clip.length - 3);
			DTHand.on = false;
			while (boss.animation.isPlaying)
				yield return null;
		}

		//AlternateDeath clear
		PlayerPrefs.DeleteKey("AlternateDeath");

		yield return new WaitForSeconds(.3f);
		
		print("Boss Defeated!");
	}
	
	public override void HurtPlayer()
	{
		// Each hit from this boss costs the avatar 25.
		avatar.Hurt(25);
	}
	
	public override void Update()
	{
		// Setting restart, for example in the inspector, starts another battle coroutine on the
		// next frame; clearing the flag first keeps it to one start.
		if (restart)
		{
			restart = false;
			StartCoroutine (StartBossBattle());
		}
	}
	
	public override void Main()
	{}
}
