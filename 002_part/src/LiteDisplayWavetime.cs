/*
 * Runs a two-minute countdown in the non-full version and removes its own game object in the full
 * version. Each physics step it shows the time left as m:ss and fires timed events once each,
 * using flags. These are a huge wave below 40 s, a giant enemy below 22 s and a lost game at 4 s
 * or less. With the 120 s limit that is 80, 98 and 116 s after start.
 */
using System;
using UnityEngine;

[Serializable]
public class LiteDisplayWavetime : MonoBehaviour
{
    public bool on;
    public bool complete;
    public GameController GC;
    public float startTime;
    public float timeLimit;
    public float timeLeft;
    public int minLeft;
    public float secLeft;
    public bool hugeWaveStarted;
    public bool giantStarted;

    public LiteDisplayWavetime()
    {
        timeLimit = 120;
    }

    public virtual void Start()
    {
        if(GC.fullVersion)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
        else
        {
            on = true;
            startTime = Time.time;
        }
    }

    public virtual void FixedUpdate()
    {
        if (on)
        {
            // The time left is clamped at zero so the display never shows negative time.
            timeLeft = timeLimit - (Time.time - startTime);
            if (!(timeLeft > 0))
            {
                timeLeft = 0;
            }
            TimeSpan timeSpan = TimeSpan.FromSeconds(timeLeft);
            // Minutes and seconds, so 120 s displays as "2:00" and 90 s as "1:30".
            guiText.text = string.Format("{0}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);

            if (!hugeWaveStarted && !(timeLeft >= 40.0f))
            {
                this.StartHugeWave();
            }

            if (!giantStarted && !(timeLeft >= 22.0f))
            {
                this.StartGiant();
            }

            // Intro messages and spawning are stopped before GameLost starts, so nothing new
            // appears during the losing sequence.
            if (!complete && !(timeLeft > 4))
            {
                complete = true;
                GC.introText.Disable();
                GC.pauseSpawning = true;
                GC.StartCoroutine_Auto(GC.GameLost());
            }
            // At zero the component removes itself, which leaves the last text, "0:00", on screen.
            if (!(timeLeft > 0))
            {
                UnityEngine.Object.Destroy(this);
            }
        }
    }

    public virtual void StartHugeWave()
    {
        this.hugeWaveStarted = true;
        this.GC.spawnRate = 0.9f;
        // Switches the controller to the last, widest spawn range and a faster spawn rate for the
        // rest of the run.
        this.GC.currentSpawnRange = this.GC.spawnRange[UnityScript.Lang.Extensions.get_length(this.GC.spawnRange) - 1];
        MonoBehaviour.print("LITE: huge wave started!");
    }

    public virtual void StartGiant()
    {
        this.giantStarted = true;
        this.GC.SpawnGiantEnemy(true);
        MonoBehaviour.print("LITE: Giant Spawned!");
    }
}
