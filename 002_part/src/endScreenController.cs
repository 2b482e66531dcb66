/*
 * Fills the end screen texts from the GameController totals and sends three scores through the
 * openFeint object. Initialize must run first: it sets on, the start time and perVal, which OF and
 * Update depend on. Update blocks input for waitTime seconds, after which a finished touch clears
 * on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class endScreenController : MonoBehaviour
{
    public GameController GC;
    public bool on;
    public bool inputOK;
    public float startTime;
    public float waitTime;
    public GUIText numKilled;
    public GUIText numHeadshots;
    public GUIText giantsKilled;
    public GUIText accuracy;
    public GUIText numWaves;
    public GUIText hashText;
    public float perVal;

    public endScreenController()
    {
        this.waitTime = 4;
        this.perVal = 1;
    }

    public virtual bool Initialize()
    {
        // Returns false and changes nothing when no GameController is assigned.
        if (!GC)
        {
            print("WARNING! THIS SHOULD NOT HAPPEN - GC unassigned!");
            return false;
        }
        print("EndScreen!");
        startTime = Time.time;
        on = true;
        // Weighted kill score, e.g. 30 kills, 2 speedbears and 1 giant give 30 + 4 + 10 = 44.
        numKilled.text = string.Empty + (GC.totalNumKilled + (GC.totalNumSpeedbearsKilled * 2) + (GC.totalNumGiantsKilled * 10));
        numHeadshots.text = string.Empty + GC.totalNumHeadshots;
        giantsKilled.text = string.Empty + GC.totalNumGiantsKilled;
        // Waves survived across stages, e.g. wave 3 of stage 2 with 5 waves per stage gives 2 + 5
        // = 7.
        numWaves.text = string.Empty + (((GC.wave - 1) + ((GC.stage - 1) * GC.numWavesSurvival)));
        perVal = 1;
        if (GC.totalNumShotsFired > 0)
        {
            // Hit ratio clamped to 1, e.g. 45 hits over 60 shots gives 0.75, shown as "75%".
            perVal = UnityBuiltins.parseFloat(GC.totalNumHits) / UnityBuiltins.parseFloat(GC.totalNumShotsFired);
            if (perVal > 1)
                perVal = 1;
            accuracy.text = String.Format("{0:0%}", perVal);
        }
        else
        {
            // With no shots fired the text is "0%" while perVal stays 1.
            accuracy.text = "0%";
        }
        return true;
    }

    public virtual IEnumerator OF()
    {
        GC.openFeint.SendMessage("SubmitScore", (GC.totalNumKilled + (GC.totalNumSpeedbearsKilled * 2) + (GC.totalNumGiantsKilled * 10)));
        yield return new WaitForSeconds(0.3f);
        // Second score scales the weighted kills by accuracy and adds headshots, e.g. 44 * 0.75 +
        // 6 = 39.
        GC.openFeint.SendMessage("SubmitScore2", (((GC.totalNumKilled + (GC.totalNumSpeedbearsKilled * 2) + (GC.totalNumGiantsKilled * 10)) * perVal) + GC.totalNumHeadshots));
        yield return new WaitForSeconds(0.3f);
        GC.openFeint.SendMessage("SubmitScore3", GC.totalNumHeadshots);
    }

    public virtual void Update()
    {
        // Until waitTime has passed, touches are ignored.
        if (on && !inputOK)
        {
            if ((Time.time - startTime) > waitTime)
                inputOK = true;
        }
        else if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
                on = false;
        }
    }

    public virtual void Main()
    {
    }
}
