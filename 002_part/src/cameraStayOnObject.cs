/*
 * Each LateUpdate places the camera at the target's position plus a fixed offset, by default (0,
 * 15, -15).
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class cameraStayOnObject : MonoBehaviour
{
    public GameObject cameratarget;
    public int shiftX;
    public int shiftY;
    public int shiftZ;

    public cameraStayOnObject()
    {
        this.shiftY = 15;
        this.shiftZ = -15;
    }

    /// <summary>
    /// Runs in LateUpdate so the target's movement from this frame's Update is already applied;
    /// each axis is written back separately.
    /// </summary>
    public virtual void LateUpdate()
    {
        float tmpPosX = cameratarget.transform.position.x + shiftX;
        Vector3 p = transform.position;
        p.x = tmpPosX;
        transform.position = p;

        float tmpPosY = cameratarget.transform.position.y + shiftY;
        Vector3 p1 = transform.position;
        p1.y = tmpPosY;
        transform.position = p1;

        float temPosZ = cameratarget.transform.position.z + shiftZ;
        Vector3 p2 = transform.position;
        p2.z = temPosZ;
        transform.position = p2;

    }

    public virtual void Main()
    {
    }
}
