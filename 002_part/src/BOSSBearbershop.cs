/*
 * Runs a boss fight in which four boss objects keep rising at random ground points, may spin and
 * fire a coloured sound-wave effect, and then sink back. StartBossBattle starts one StartUpBoss
 * loop per boss, staggered in time, and then recomputes phase from the fight's overall health
 * every half second until dead is set. PopUp reads phase to choose the spawn rectangle. The
 * per-boss arrays share one index, the boss id from 0 to 3, and the bossUp, bossHit and bossDead
 * flags steer each PopUp step. Setting restart makes Update launch a new battle coroutine.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class BOSSBearbershop : BOSS
{
	/// <summary>
	/// All per-boss arrays are parallel and indexed by boss id. PopUp and the gizmo loop both
	/// assume four entries.
	/// </summary>
	public GameObject[] boss = new GameObject[4];

	public AudioController[] bossAC = new AudioController[4];

	public float[] bHealth = new float[4];

	public bool[] bossUp = new bool[4];

	/// <summary>
	/// Cleared at the start of each pop-up. When true, it cancels the attack after the cane spin
	/// and skips the hole-down step.
	/// </summary>
	public bool[] bossHit = new bool[4];

	public bool[] bossDead = new bool[4];

	public bool[] bossDeathConfirmed = new bool[4];

	public ParticleEmitter[] bossParticles = new ParticleEmitter[4];

	public string animIdle = "idle";

	public string animAttack = "attack";

	public string animCaneSpin = "cane-spin";

	public string animDeath = "death";

	public string animHoleDown = "hole-down";

	public string animHoleUp = "hole-up";

	public string animInjury = "injury";

	public int phase;

	public bool restart;

	/// <summary>
	/// Indexed by phase, so one rectangle is needed for each phase from 0 to 3. Rect x and y map to
	/// world x and z.
	/// </summary>
	public Rect[] spawnArea = new Rect[4];

	/// <summary>
	/// A height used only when drawing the spawn rectangles in the editor.
	/// </summary>
	public float yVal = 10f;

	public GameObject soundWaveParticlePrefab;

	public Color[] bossColors = new Color[4];

	public GameController GC;

	public override void Start()
	{
		// When no GameController is assigned, falls back to the one on the object tagged "Finish".
		if (!(bool)GC)
		{
			GameObject finishObject = GameObject.FindWithTag("Finish");
			GC = (GameController)finishObject.GetComponent("GameController");
		}
		int i = 0;
		while (i < boss.Length)
		{
			bHealth[i] = 250;
			i++;
		}
		int index = 0;
		GameObject[] bosses = boss;
		for (int count = bosses.Length; index < count; index++)
		{
			GameObject up = bosses[index];
			up.animation[animIdle].wrapMode = WrapMode.Loop;
			up.animation[animAttack].wrapMode = WrapMode.Once;
			up.animation[animCaneSpin].wrapMode = WrapMode.Once;
			up.animation[animDeath].wrapMode = WrapMode.Once;
			up.animation[animHoleDown].wrapMode = WrapMode.Once;
			up.animation[animHoleUp].wrapMode = WrapMode.Once;
			up.animation[animInjury].wrapMode = WrapMode.Once;
		}
		// Only boss 0's attack clip gets these two events, which call RelayMessage 0.8 and 1.8
		// seconds into the clip.
		AnimationEvent animationEvent = new AnimationEvent();
		animationEvent.time = 0.8f;
		animationEvent.functionName = "RelayMessage";
		boss[0].animation[animAttack].clip.AddEvent(animationEvent);
		AnimationEvent animationEvent2 = new AnimationEvent();
		animationEvent2.time = 1.8f;
		animationEvent2.functionName = "RelayMessage";
		boss[0].animation[animAttack].clip.AddEvent(animationEvent2);
	}

	public override IEnumerator StartBossBattle()
	{
		MonoBehaviour.print("Boss Battle Started");
		yield return new WaitForSeconds(1f);
		StartCoroutine(StartUpBoss(0));
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(StartUpBoss(1));
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(StartUpBoss(2));
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(StartUpBoss(3));
		while (!dead)
		{
			// The thresholds split health into quarters: health 800 gives phase 0, 600 gives phase
			// 1, 300 gives phase 2, and 250 or less gives phase 3.
			if (health > 750)
			{
				phase = 0;
			}
			else if (health > 500)
			{
				phase = 1;
			}
			else if (health > 250)
			{
				phase = 2;
			}
			else
			{
				phase = 3;
			}
			yield return new WaitForSeconds(0.5f);
		}
		yield return new WaitForSeconds(1f);
		MonoBehaviour.print("Boss Defeated!");
	}

	public override IEnumerator StartUpBoss(int bID)
	{
		// Each pass is one full rise-and-sink cycle. The loop ends once this boss's bHealth is no
		// longer above zero.
		while (bHealth[bID] > 0f)
		{
			yield return StartCoroutine(PopUp(bID));
		}
	}

	public override IEnumerator PopUp(int id)
	{
		RaycastHit hit = default(RaycastHit);
		if (!bossDead[id])
		{
			bool newPosFound = false;
			// Tries once per frame until a ray cast down from height 50 hits ground in the 512
			// layer mask at least 10 units (squared distance 100) from every other boss.
			while (!newPosFound)
			{
				Vector3 tempPos = new Vector3(UnityEngine.Random.Range(spawnArea[phase].x, spawnArea[phase].x + spawnArea[phase].width), 50f, UnityEngine.Random.Range(spawnArea[phase].y, spawnArea[phase].y + spawnArea[phase].height));
				Debug.DrawLine(tempPos, tempPos + new Vector3(0f, -60f, 0f));
				int layerMask = 512;
				if (Physics.Raycast(tempPos, -Vector3.up, out hit, 100f, layerMask))
				{
					newPosFound = true;
					for (int i = 0; i < 4; i++)
					{
						if (i != id)
						{
							Vector3 offset = hit.point - boss[i].transform.position;
							if (!(offset.sqrMagnitude >= 100f))
							{
								newPosFound = false;
							}
						}
					}
				}
				yield return null;
			}
			if (newPosFound)
			{
				boss[id].transform.position = hit.point + new Vector3(0f, 3f, 0f);
				// LookAt turns forward toward the world's vertical axis at the hit height. Adding
				// 180 degrees to the yaw then turns the boss to face away from that axis.
				boss[id].transform.LookAt(new Vector3(0f, hit.point.y, 0f));
				float newY = boss[id].transform.eulerAngles.y + 180f;
				Vector3 angles = boss[id].transform.eulerAngles;
				angles.y = newY;
				boss[id].transform.eulerAngles = angles;
			}
			bossHit[id] = false;
			if (!bossDead[id])
			{
				boss[id].animation.Play(animHoleUp);
				bossAC[id].PlaySound(0);
			}
			// Waits on half the length of the Animation component's default clip, not necessarily
			// the hole-up clip.
			yield return new WaitForSeconds(boss[id].animation.clip.length * 0.5f);
			bossUp[id] = true;
			if (!bossDead[id])
			{
				// Range(0, 10) returns 0 to 9, so at difficulty 0 the boss attacks on 6 to 9
				// (40%), and at difficulty 1 on 5 to 9 (50%).
				if (UnityEngine.Random.Range(0, 10) > 5 - GC.difficulty)
				{
					yield return new WaitForSeconds(boss[id].animation.clip.length * 0.4f);
					boss[id].animation.Play(animCaneSpin);
					bossAC[id].PlayBackgroundSound(1);
					yield return new WaitForSeconds(boss[id].animation.clip.length);
					if (!bossDead[id] && !bossHit[id])
					{
						boss[id].animation.Play(animAttack);
						bossAC[id].PlayBackgroundSound(3);
						// The wave spawns 3 units above the boss, aims at (0, 5, 0) and takes this
						// boss's colour. Its emitter is kept in bossParticles.
						GameObject sW = (GameObject)Instantiate(soundWaveParticlePrefab, boss[id].transform.position + Vector3.up * 3f, boss[id].transform.rotation);
						sW.transform.LookAt(new Vector3(0f, 5f, 0f));
						sW.SendMessage("ColorParticles", bossColors[id]);
						bossParticles[id] = (ParticleEmitter)sW.GetComponent(typeof(ParticleEmitter));
						yield return new WaitForSeconds(boss[id].animation[animAttack].clip.length);
					}
				}
				else
				{
					if (!bossDead[id])
					{
						boss[id].animation.PlayQueued(animIdle);
					}
					yield return new WaitForSeconds(2f);
				}
			}
			// Only a boss that is still up, unhit and alive plays hole-down. Otherwise the cycle
			// just waits one default clip length before the next pop-up.
			if (bossUp[id] && !bossHit[id] && !bossDead[id])
			{
				bossUp[id] = false;
				boss[id].animation.Stop();
				boss[id].animation.Play(animHoleDown);
				yield return new WaitForSeconds(boss[id].animation.clip.length);
			}
			else
			{
				yield return new WaitForSeconds(boss[id].animation.clip.length);
			}
		}
	}

	public override void HurtPlayer(int hurter)
	{
		MonoBehaviour.print("Bear " + hurter + ": HurtPlayer");
		// Passes a fixed 5 to avatar.Hurt. The hurter value only labels the log line.
		avatar.Hurt(5);
	}

	public override void Update()
	{
		if (restart)
		{
			// Cleared first, so that one restart request starts just one battle coroutine.
			restart = false;
			StartCoroutine(StartBossBattle());
		}
	}

	public override void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		// Draws the four edges of each spawn rectangle in the XZ plane at height yVal.
		for (int i = 0; i < 4; i++)
		{
			Gizmos.DrawLine(new Vector3(spawnArea[i].x, yVal, spawnArea[i].y), new Vector3(spawnArea[i].x + spawnArea[i].width, yVal, spawnArea[i].y));
			Gizmos.DrawLine(new Vector3(spawnArea[i].x, yVal, spawnArea[i].y), new Vector3(spawnArea[i].x, yVal, spawnArea[i].y + spawnArea[i].height));
			Gizmos.DrawLine(new Vector3(spawnArea[i].x + spawnArea[i].width, yVal, spawnArea[i].y), new Vector3(spawnArea[i].x + spawnArea[i].width, yVal, spawnArea[i].y + spawnArea[i].height));
			Gizmos.DrawLine(new Vector3(spawnArea[i].x, yVal, spawnArea[i].y + spawnArea[i].height), new Vector3(spawnArea[i].x + spawnArea[i].width, yVal, spawnArea[i].y + spawnArea[i].height));
		}
	}

	public override void Main()
	{
	}
}
