/*
 * Holds the stage layout (spawn points, waypoints) and swaps the current stage model. The model is
 * loaded by name from Resources under "Landscapes/". A single stage instance is kept, parented to
 * this controller, and is replaced on each successful load. ChangeToStage is the coroutine entry;
 * LoadStagePrefab maps a 1-based id to a name.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LevelController : MonoBehaviour
{
    public Transform[] spawnpoints;
    public Transform[] waypoints;
    public int waypointRows;
    public int rowLen;
    public string[] stagePrefabNames;
    public GameObject currentStageGameObject;

    public LevelController()
    {
        spawnpoints = new Transform[5];
        waypoints = new Transform[5];
        waypointRows = 4;
        rowLen = 1;
        stagePrefabNames = new string[5];
    }

    public virtual void Awake()
    {
        // Integer division, so the five default waypoints over 4 rows give a row length of 1.
        rowLen = Extensions.get_length(waypoints)/waypointRows;
    }

    public virtual IEnumerator ChangeToStage(int id)
    {
        if (id < Extensions.get_length(stagePrefabNames))
        {
            // Ids past the end of the name list fall back to id 5, the last of the five default
            // slots. The bool result is yielded, so the coroutine simply resumes on the next
            // frame.
            yield return LoadStagePrefab(id);
        }
        else
        {
            yield return LoadStagePrefab(5);
        }
    }

    public virtual bool LoadStagePrefabByName(string prefabName)
    {
        // The old stage is destroyed before the new one is created; Unity removes it at the end of
        // the frame.
        if (currentStageGameObject)
            UnityEngine.Object.Destroy(currentStageGameObject);
        var position = Vector3.zero;
        if (prefabName == "LandscapeStage4")
             position = new Vector3(-8.500019f, 38.5f, -91.75101f);
        currentStageGameObject = (GameObject) UnityEngine.Object.Instantiate(Resources.Load(RuntimeServices.op_Addition("Landscapes/", prefabName)), position, Quaternion.identity);
        currentStageGameObject.transform.parent = this.transform;
        MonoBehaviour.print("Stage-GameObject successfully changed!");
        return true;
    }

    public virtual bool LoadStagePrefab(int id)
    {
        // Ids are 1-based: id 1 reads stagePrefabNames[0]. Short-circuiting returns false when the
        // id is too large or the name is empty, and in that case the current stage is left in
        // place.
        return Extensions.get_length(stagePrefabNames) >= id && !string.IsNullOrEmpty(stagePrefabNames[id - 1]) && LoadStagePrefabByName(stagePrefabNames[id - 1]);
    }
}
