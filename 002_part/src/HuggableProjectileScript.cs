/*
 * Moves a thrown object from its spawn point toward a point above the scene centre along a curved
 * path, then hurts the avatar and shakes the camera when the flight time runs out. Start fixes the
 * path and the timing once; Update then recomputes the position each frame from the elapsed time.
 */
using System;
using UnityEngine;

[Serializable]
public class HuggableProjectileScript : MonoBehaviour
{
    public AvatarController avatar;
    public float startTime;
    public float duration;
    public float split;
    public Vector3 startPos;
    public Vector3 endPos;

    public HuggableProjectileScript()
    {
        duration = 3.0f;
    }

    public virtual void Start()
    {
        // split turns elapsed seconds into a 0 to 1 fraction of the flight; with duration 3 it is
        // 0.333, so 1.5 s gives 0.5.
        split = 1/duration;
        startTime = Time.time;
        startPos = this.transform.position;
        // The target is (0, 40, 0) with a random x offset between -10 and 10.
        endPos = new Vector3(0, 35, 0) + new Vector3(UnityEngine.Random.Range(-10.0f, 10.0f), 5, 0);
        this.transform.parent = avatar.GC.enemyGroup;
    }

    public virtual void Update()
    {
        if (Time.time - startTime < duration)
        {
            this.transform.position = Vector3.Lerp(startPos, endPos, (Time.time - startTime)*split);
            // The lerp result is lowered by 35 times the squared fraction, which bends the
            // straight line into an arc; at fraction 0.5 the drop is 8.75. The drop does not build
            // up from frame to frame, because each frame starts again from a fresh lerp.
            var y = this.transform.position.y - 35*Mathf.Pow((Time.time - startTime)*split, 2);
            Vector3 pos = this.transform.position;
            pos.y = y;
            this.transform.position = pos;
            this.transform.Rotate(Vector3.right*Time.deltaTime*150);
            Debug.DrawLine(startPos, endPos, Color.white);
        }
        else
        {
            // Once the flight time is over, the avatar takes 12 damage, a CameraShake component is
            // added to the main camera and this object is destroyed, all in the same frame.
            avatar.Hurt(12);
            var cameraShake = (CameraShake) Camera.main.gameObject.AddComponent("CameraShake");
            cameraShake.Shake(0.4f, 2.0f, true);
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public virtual void SelfDestruct()
    {
        MonoBehaviour.print("SelfDestruct!");
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
