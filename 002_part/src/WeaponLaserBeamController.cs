/*
 * Shows the laser beam mesh while the laser is on, active and visible, aiming it from the lens at
 * whatever lies under the crosshair's centre and stretching it to the distance reached. Enemy
 * objects struck by the beam get a LaserHit message.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class WeaponLaserBeamController : MonoBehaviour
{
    //rotateslaser beam (lasermesh) to aim to crosshair
    public WeaponFLaser laser;
    public Transform laserBeam;
    public Transform laserBeamScale;
    public GameObject laserBeamMesh;
    public GUITexture crosshair;
    public Transform lense;

    public WeaponLaserBeamController()
    {
    }

    /// <summary>
    /// LateUpdate runs after the frame's Update calls, so the aim uses the camera and crosshair
    /// where they ended up this frame.
    /// </summary>
    public virtual void LateUpdate()
    {
        if ((laser.on && laser.laserOn) && laser.laserVisible)
        {
            if (laserBeamMesh.renderer.enabled == false)
                laserBeamMesh.renderer.enabled = true;

            // Centre of the crosshair in screen pixels, e.g. inset x 150 and width 20 give 150 +
            // 10 = 160.
            float x = (crosshair.pixelInset.width*0.5f + crosshair.pixelInset.x);
            float y = (crosshair.pixelInset.height*0.5f + crosshair.pixelInset.y);
            Vector2 PIXloc = new Vector2(x, y);
            RaycastHit hit = new RaycastHit();
            // Casts from a point 20 units in front of the camera at the crosshair, in the
            // direction from the camera to the point 300 units deep, up to 300 units.
            if (Physics.Raycast(Camera.main.ScreenToWorldPoint(new Vector3(PIXloc.x,PIXloc.y, 20)), Camera.main.ScreenToWorldPoint(new Vector3(PIXloc.x,PIXloc.y, 300)) - Camera.main.transform.position,
                    out hit, 300))
            {
                //if hit cross then rotate laserbeam to hit

                Debug.DrawRay(Camera.main.ScreenToWorldPoint(new Vector3(PIXloc.x, PIXloc.y, 20)), Camera.main.ScreenToWorldPoint(new Vector3(PIXloc.x, PIXloc.y, 300)) - Camera.main.transform.position, Color.red);
                Debug.DrawLine(Camera.main.ScreenToWorldPoint(new Vector3(PIXloc.x,PIXloc.y, 20)), hit.point, Color.red);
                Debug.DrawLine(lense.position, hit.point, Color.blue);

                RaycastHit hit2 = new RaycastHit();
                // A second ray from the lens toward the first hit finds what the beam actually
                // reaches, which may be nearer than the crosshair target.
                if (Physics.Raycast(lense.position , hit.point - lense.position, out hit2, 300.0f))
                {
                    Debug.DrawLine(lense.position, hit2.point, Color.green);

                    laserBeam.LookAt(hit.point, Vector3.up);
                    // Half the lens-to-hit distance becomes the y scale, e.g. a 40 unit hit gives
                    // a y scale of 20.
                    float beamScale = hit2.distance*0.5f;
                    Vector3 newScale = laserBeamScale.localScale;
                    newScale.y = beamScale;
                    laserBeamScale.localScale = newScale;


                    // Only objects whose parent is tagged Enemy get the message; an object with no
                    // parent is skipped.
                    if (hit2.transform.parent != null && hit2.transform.parent.CompareTag("Enemy"))
                    {
                        // DontRequireReceiver keeps the call from raising an error when no script
                        // on the object handles LaserHit.
                        hit2.transform.gameObject.SendMessage("LaserHit", hit2.point, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        else if (laserBeamMesh.renderer.enabled)
            laserBeamMesh.renderer.enabled = false;
    }

    public virtual void Main()
    {
    }
}
