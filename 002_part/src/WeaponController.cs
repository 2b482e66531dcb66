/*
 * Runs the player's weapons. Each shot is checked for readiness, cooldown and rounds in the clip,
 * then one of several hit routines runs, chosen by the active weapon index. The code also manages
 * clips, reserves, reloading and swapping between a primary and a secondary weapon. Per-weapon
 * values sit in parallel arrays indexed by weapon id, and activeWeapon, reloading and lastShotTime
 * are shared by Shoot, Reload and SwapWeapon. Those three are iterator coroutines that do nothing
 * unless run through StartCoroutine, which the wrappers SwapWeapon() and SwitchToStandardWeapon do
 * for the swap. Hits go out by SendMessage, so the objects struck decide what a hit does.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class WeaponController : MonoBehaviour
{
    public AvatarController avatar;
    public GUIText ammoDisplay;
    public GameObject weaponSwitchButton;
    public Texture2D[] switchIcon = new Texture2D[5];
    /// <summary>
    /// Rounds held in reserve per weapon id. Reload takes from here into ammoClip, and
    /// AddAmmoToWeapon adds here up to ammoMax.
    /// </summary>
    public int[] ammoAmount = new int[5];
    public int[] ammoClip = new int[5];
    public int[] clipSize = new int[5];
    public int[] ammoRestock = new int[5];
    public int[] ammoMax = new int[5];
    /// <summary>
    /// Time.time of the last shot attempt. Shoot refuses a new shot until
    /// shotDuration[activeWeapon] seconds have passed since it.
    /// </summary>
    public float lastShotTime;
    public float[] shotDuration = new float[5];
    public float[] reloadTime = new float[5];
    public int activeWeapon;
    public int primaryWeapon;
    public int secondaryWeapon;
    public string[] secondaryWeaponSoundNames = new string[8];
    public GameObject areaDamagePrefab;
    public ScoreController score;
    public AudioController AudioController;
    public bool on = true;
    public Vector2 co;
    /// <summary>
    /// Set while a reload or the wait before an automatic reload is running. Shoot and Reload both
    /// check it, so overlapping reloads are refused.
    /// </summary>
    public bool reloading = false;
    
    /// <summary>
    /// Fills the starting weapon's clip by moving clipSize rounds out of its reserve.
    /// </summary>
    public virtual void Start () {
        RefreshDisplay();
        ammoClip[activeWeapon] = clipSize[activeWeapon];
        ammoAmount[activeWeapon] -= ammoClip[activeWeapon];
    }
    
    /// <summary>
    /// Coroutine fired per shot request. An x of -1 in coords marks a shot without a screen point:
    /// it passes the cooldown test and is aimed at screen point (50,50).
    /// </summary>
    public virtual IEnumerator Shoot (Vector2 coords) {
        if (on && !avatar.dead && avatar.weaponScript[activeWeapon].weaponReadyForFiring)
        {
            // Because && binds tighter than ||, coords.x == -1 alone is enough to get past this
            // test, even while reloading or inside the cooldown.
            if (!reloading && (Time.time - lastShotTime > shotDuration[activeWeapon]) || coords.x == -1)
            {
                if (ammoClip[activeWeapon] > 0)
                {
                    avatar.Shoot();
                    // Counts every shot that actually fires, on the object avatar.GC.
                    avatar.GC.numShotsFired++;
                    if (activeWeapon == 0)
                    {
                        // Slot 1 is the fire sound for weapon 0. Every other weapon uses slot 4,
                        // which ChangeSecondaryWeapon fills from the secondary weapon's sound
                        // names.
                        AudioController.PlaySound(1);
                    }
                    else
                    {
                        AudioController.PlaySound(4);
                    }
                    // With the "GodMode" pref set to 1, the clip is never decremented, so shots
                    // are unlimited.
                    if (PlayerPrefs.GetInt("GodMode") != 1)
                    {
                        ammoClip[activeWeapon] -= 1;
                    }
                    RefreshDisplay();
                    // Keeps the coordinates as received, including the -1 marker, before they are
                    // replaced below.
                    co = coords;
                    if (coords.x == -1)
                    {
                        coords = new Vector2(50,50);
                    }
                    // Weapon id selects the hit routine. Id 8 fires the shot and spends the round
                    // but does no hit, and any unlisted id prints itself and falls back to Rifle.
                    switch (activeWeapon)
                    {
                        case 0:
                            Rifle(coords);
                            break;
                        case 1:
                            Crossbow(coords);
                            break;
                        case 2:
                            Bearzooka(coords);
                            break;
                        case 3:
                            Swearphone(coords);
                            break;
                        case 4:
                            PotOGold(coords);
                            break;
                        case 6:
                            StartCoroutine(ShootSlingShot(coords));
                            break;
                        case 7:
                            MachineGun(coords);
                            break;
                        case 8:
                            break;
                        case 9:
                            Shotgun(coords);
                            break;
                        default:
                            print(activeWeapon);
                            Rifle(coords);
                            break;
                    }

                    // After the last round, wait one shot interval with reloading set, then reload
                    // only if the player has not switched weapons meanwhile.
                    if (ammoClip[activeWeapon] == 0)
                    {
                        int rememberActiveWeapon = activeWeapon;
                        reloading = true;
                        yield return new WaitForSeconds(shotDuration[activeWeapon]);
                        reloading = false;
                        if (activeWeapon == rememberActiveWeapon)
                        {
                            StartCoroutine(Reload());
                        }
                    }
                    // Clears the spawn pause that PotOGold sets. When the clip was just emptied,
                    // this only happens after the wait above.
                    avatar.GC.pauseSpawning = false;
                }
                else
                {
                    // An empty clip on a trigger pull starts a reload instead of firing, unless
                    // one is already running.
                    if (!reloading && !avatar.dead)
                    {
                        StartCoroutine(Reload());
                    }
                }
                // Runs for fired and empty shots alike, so even a failed pull restarts the
                // cooldown.
                ResetLastShotTime();
            }
        }
    }

    /// <summary>
    /// Casts from the screen point at depth 20, in the direction from the camera to the same point
    /// at depth 300, up to 300 units, against layer 8 only. Hit is sent only when the struck
    /// collider's parent is tagged Enemy.
    /// </summary>
    public virtual void Rifle (Vector2 coords) {
        int layerMask = 1 << 8;
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(Camera.main.ScreenToWorldPoint(new Vector3(coords.x,coords.y,20)), Camera.main.ScreenToWorldPoint(new Vector3(coords.x,coords.y,300)) - Camera.main.transform.position, out hit, 300, layerMask))
        {
            if(hit.transform.parent.tag == "Enemy")
            {
                hit.transform.gameObject.SendMessage("Hit", hit.point, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    /// <summary>
    /// Sweeps six screen columns, from 45 pixels left of the aim to 30 right in steps of 15. For
    /// each column that hits, every collider along the screen ray gets CrossbowHit. Then every
    /// collider along a bolt line from (0,5.1,0) to that hit point gets it too. An enemy crossed by
    /// several of these rays gets one message per ray.
    /// </summary>
    public virtual void Crossbow (Vector2 coords) {
        int layerMask = 1 << 8;
        RaycastHit[] hits = null;
        RaycastHit hit = new RaycastHit();
        for (float xx = (coords.x - 45); xx < (coords.x + 45); xx += 15)
        {
            if (Physics.Raycast(Camera.main.ScreenToWorldPoint(new Vector3(xx,coords.y,20)), Camera.main.ScreenToWorldPoint(new Vector3(xx,coords.y,300)) - Camera.main.transform.position, out hit, 300, layerMask))
            {
                hits = Physics.RaycastAll(Camera.main.ScreenToWorldPoint(new Vector3(xx,coords.y,20)), Camera.main.ScreenToWorldPoint(new Vector3(xx,coords.y,300)) - Camera.main.transform.position, 300, layerMask);
                RaycastHit[] screenHits = hits;
                int num = 0;
                while (num < screenHits.Length)
                {
                    RaycastHit raycastHit = screenHits[num];
                    if(raycastHit.transform.parent.tag == "Enemy")
                    {
                        raycastHit.transform.gameObject.SendMessage("CrossbowHit", raycastHit.point, SendMessageOptions.DontRequireReceiver);
                    }
                    num++;
                }
                // The bolt line runs from the fixed world point (0,5.1,0) toward the point the
                // screen ray first struck.
                hits = Physics.RaycastAll(new Vector3(0,5.1f,0), hit.point - new Vector3(0,5.1f,0), 300, layerMask);
                RaycastHit[] boltHits = hits;
                for (int num2 = 0; num2 < boltHits.Length; num2++)
                {
                    RaycastHit raycastHit = boltHits[num2];
                    if(raycastHit.transform.parent.tag == "Enemy")
                    {
                        raycastHit.transform.gameObject.SendMessage("CrossbowHit", raycastHit.point, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
          
    /// <summary>
    /// Casts against layers 8 and 9 and spawns the area damage prefab 200 units straight below the
    /// hit point. A miss spawns nothing.
    /// </summary>
    public virtual void Bearzooka (Vector2 coords) {
        int layerMask = 1 << 9 | 1 << 8;
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(Camera.main.ScreenToWorldPoint(new Vector3(coords.x,coords.y,20)), Camera.main.ScreenToWorldPoint(new Vector3(coords.x,coords.y,300)) - Camera.main.transform.position, out hit, 300, layerMask))
        {
            UnityEngine.Object.Instantiate(areaDamagePrefab, hit.point - new Vector3(0,200,0), Quaternion.identity);
        }
    }

    /// <summary>
    /// Stuns every object tagged Enemy, whatever was aimed at. Each one is passed the squared
    /// distance of its position from the world origin.
    /// </summary>
    public virtual void Swearphone (Vector2 coords) {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject[] targets = enemies;
        for (int i = 0; i < targets.Length; i++)
        {
            GameObject gameObject = targets[i];
            gameObject.SendMessage("Stun", gameObject.transform.position.sqrMagnitude, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Pauses spawning through avatar.GC and sends Pop to every object tagged Enemy with its
    /// squared distance from the origin. Shoot clears the pause after the shot.
    /// </summary>
    public virtual void PotOGold (Vector2 coords) {
        avatar.GC.pauseSpawning = true;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject[] targets = enemies;
        for (int i = 0; i < targets.Length; i++)
        {
            GameObject gameObject = targets[i];
            gameObject.SendMessage("Pop", gameObject.transform.position.sqrMagnitude, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Each call nudges the crosshair inset by -5..4 pixels on each axis. The shift is added to the
    /// current inset, so it builds up over a burst.
    /// </summary>
    public virtual void MachineGun (Vector2 coords) {
        int layerMask = 1 << 8;
        Vector2 v = coords;
        RaycastHit hit = new RaycastHit();
        Rect inset = avatar.aim.crosshair.pixelInset;
        inset.x = avatar.aim.crosshair.pixelInset.x + UnityEngine.Random.Range(-5,5);
        avatar.aim.crosshair.pixelInset = inset;
        inset = avatar.aim.crosshair.pixelInset;
        inset.y = avatar.aim.crosshair.pixelInset.y + UnityEngine.Random.Range(-5,5);
        avatar.aim.crosshair.pixelInset = inset;
        // Integer Random.Range(-50,50) yields -50..49, and 69 of those 100 values exceed -20. So
        // about 69% of shots scatter by -25..24 pixels per axis and the rest by -50..49.
        if (UnityEngine.Random.Range(-50,50) > -20)
        {
            v.x += UnityEngine.Random.Range(-25,25);
            v.y += UnityEngine.Random.Range(-25,25);
        }
        else
        {
            v.x += UnityEngine.Random.Range(-50,50);
            v.y += UnityEngine.Random.Range(-50,50);    
        }
        if (Physics.Raycast(Camera.main.ScreenToWorldPoint(new Vector3(v.x,v.y,20)), Camera.main.ScreenToWorldPoint(new Vector3(v.x,v.y,300)) - Camera.main.transform.position, out hit, 300, layerMask))
        {
            if(hit.transform.parent.tag == "Enemy")
            {
                hit.transform.gameObject.SendMessage("Hit", hit.point, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    /// <summary>
    /// One aiming ray finds the target point. From (0,5.1,0) a direction of length 50 toward it is
    /// then fanned into 17 by 3 = 51 pellet rays, each able to send Hit.
    /// </summary>
    public virtual void Shotgun (Vector2 coords) {
        RaycastHit hit = new RaycastHit();
        RaycastHit hit2 = new RaycastHit();
        int layerMask = 1 << 9 | 1 << 8;
        if (Physics.Raycast(Camera.main.ScreenToWorldPoint(new Vector3(coords.x,coords.y,20)), Camera.main.ScreenToWorldPoint(new Vector3(coords.x,coords.y,300)) - Camera.main.transform.position, out hit2, 300, layerMask))
        {
            Debug.DrawRay(new Vector3(0,5.1f,0), hit2.point - new Vector3(0,5.1f,0), Color.blue);
            Vector3 forward = hit2.point - new Vector3(0,5.1f,0);
            forward.Normalize();
            forward *= 50f;
            Debug.DrawLine(new Vector3(0,5.1f,0), new Vector3(0,5.1f,0) + forward, Color.white);
            Vector3 b = Vector3.zero;
            for (int num = 0; num <= 16; num++)
            {
                for (int i = 0; i <= 2; i++)
                {
                    // Horizontal offsets run from -20 to +20 in steps of 2.5 and vertical ones are
                    // -4, 0 and 4. At length 50, the outermost pellet leans about 22 degrees
                    // sideways.
                    b.x = (float)(num - 8) * 2.5f;
                    b.y = (float)((i - 1) * 4);
                    if (Physics.Raycast(new Vector3(0,5.1f,0), forward + b, out hit, 300, layerMask))
                    {
                        Debug.DrawLine(new Vector3(0,5.1f,0), hit.point, Color.black);
                        if(hit.transform.parent.tag == "Enemy")
                        {
                            hit.transform.gameObject.SendMessage("Hit", hit.point, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Waits 0.1 s, then casts like Rifle at the coordinates given when fired and sends
    /// SlingShotHit instead of Hit.
    /// </summary>
    public virtual IEnumerator ShootSlingShot (Vector2 coords) {
        yield return new WaitForSeconds(0.1f);
        int layerMask = 1 << 8;
        RaycastHit hit = new RaycastHit();
        Debug.DrawRay(Camera.main.ScreenToWorldPoint(new Vector3(coords.x,coords.y,20)), Camera.main.ScreenToWorldPoint(new Vector3(coords.x,coords.y,300)) - Camera.main.transform.position, Color.red);
        if (Physics.Raycast(Camera.main.ScreenToWorldPoint(new Vector3(coords.x,coords.y,20)), Camera.main.ScreenToWorldPoint(new Vector3(coords.x,coords.y,300)) - Camera.main.transform.position, out hit, 300, layerMask))
        {                
            if(hit.transform.parent.tag == "Enemy")
            {
                hit.transform.gameObject.SendMessage("SlingShotHit", hit.point, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    public virtual void ResetLastShotTime () {
        lastShotTime = Time.time;
    }
    /// <summary>
    /// Coroutine. If the reserve has rounds and the clip is not full, it plays a reload sound,
    /// waits reloadTime, and refills the clip unless the weapon changed meanwhile. If nothing can
    /// be loaded and the clip is empty, a weapon other than 0 swaps away and "Out of Ammo" is
    /// shown.
    /// </summary>
    public virtual IEnumerator Reload () {
        if (!reloading)
        {
            reloading = true;
            if (ammoAmount[activeWeapon] > 0 && ammoClip[activeWeapon] < clipSize[activeWeapon])
            {
                int rememberWeapon = activeWeapon;
                print("Reloading...");
                avatar.Reload();
                if (activeWeapon == 0)
                {
                    AudioController.PlaySound(3);
                }
                else
                {
                    AudioController.PlaySound(5);
                }
                yield return new WaitForSeconds(reloadTime[activeWeapon]);
                if (rememberWeapon == activeWeapon)
                {
                    // The whole clipSize is taken from the reserve and the clip is set full, and
                    // any shortfall is then taken back off the clip. Example: clipSize 10, reserve
                    // 4, clip 0 gives reserve -6 and clip 10, then clip 4 and reserve 0.
                    ammoAmount[activeWeapon] -= clipSize[activeWeapon];
                    ammoClip[activeWeapon] = clipSize[activeWeapon];
                    if (ammoAmount[activeWeapon] < 0)
                    {
                        ammoClip[activeWeapon] += ammoAmount[activeWeapon];
                        ammoAmount[activeWeapon] = 0;
                    }
                    RefreshDisplay();
                }
            } 
            else if (ammoClip[activeWeapon] < 1)
            {
                if (activeWeapon != 0)
                {
                    SwapWeapon();
                }                
                avatar.GC.introText.StartCoroutine(avatar.GC.introText.DisplayText("Out of Ammo", 0.5f));
                weaponSwitchButton.guiTexture.texture = switchIcon[0];
            }
            // Cleared even when the weapon changed during the wait, so a reload can begin at once
            // on the new weapon.
            reloading = false;
        }
    }
    
    /// <summary>
    /// Tops up the secondary weapon's clip immediately, without sound or delay, moving only the
    /// missing rounds. Example: clipSize 10, clip 3, reserve 5 gives num 7 and reserve -2, so num
    /// drops to 5, the reserve to 0 and the clip to 8.
    /// </summary>
    public virtual void ReloadSecondaryWeapon () {
        if (secondaryWeapon > 0 && secondaryWeapon < ammoAmount.Length && ammoAmount[secondaryWeapon] > 0
            && ammoClip[secondaryWeapon] < clipSize[secondaryWeapon])
        {
            int num = clipSize[secondaryWeapon] - ammoClip[secondaryWeapon];
            ammoAmount[secondaryWeapon] -= num;
            if (ammoAmount[secondaryWeapon] < 0)
            {
                num += ammoAmount[secondaryWeapon];
                ammoAmount[secondaryWeapon] = 0;
            }
            ammoClip[secondaryWeapon] += num;
        }
    }

    /// <summary>
    /// Weapon 0 shows "a/a". A reserve above 999 shows the clip followed by "/a", and otherwise
    /// clip and reserve, such as "7/30".
    /// </summary>
    public virtual void RefreshDisplay () {
        if (activeWeapon == 0)
        {
            ammoDisplay.text = "a/a";
        }
        else if(ammoAmount[activeWeapon] > 999)
        {
            ammoDisplay.text = RuntimeServices.op_Addition(ammoClip[activeWeapon], "/a");
        }
        else
        {
            ammoDisplay.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(ammoClip[activeWeapon], "/"), ammoAmount[activeWeapon]);
        }
        // Resets weapon 0's clip to 99 on every refresh, so that weapon does not run dry in normal
        // play.
        ammoClip[0] = 99;
    }

    /// <summary>
    /// With std false, toggles between primary and secondary. With std true, only returns to the
    /// primary. Nothing switches while the button is inactive, the avatar is dead, or the secondary
    /// weapon's emergencyOffDuringActive is set. The button icon always shows the weapon a press
    /// would switch to.
    /// </summary>
    public virtual IEnumerator SwapWeapon (bool std) {
        if (weaponSwitchButton.active && !avatar.dead && !avatar.weaponScript[secondaryWeapon].emergencyOffDuringActive)
        {
            if (!std)
            {
                if (secondaryWeapon < 0)
                {
                    activeWeapon = primaryWeapon;
                }
                else if (avatar.weaponScript[secondaryWeapon].singleShot && avatar.weaponScript[secondaryWeapon].weaponInUse)
                {
                    print("weapon still in use");
                }
                else if(activeWeapon == primaryWeapon)
                {
                    activeWeapon = secondaryWeapon;
                    weaponSwitchButton.guiTexture.texture = switchIcon[primaryWeapon];
                    avatar.SwapWeapon();
                }
                else
                {
                    activeWeapon = primaryWeapon;
                    avatar.SwapWeapon();
                    if (secondaryWeapon != -1)
                    {
                        weaponSwitchButton.guiTexture.texture = switchIcon[secondaryWeapon];
                    }
                }
                // If the weapon just chosen has an empty clip, wait one frame before starting
                // Reload.
                if (ammoClip[activeWeapon] < 1)
                {
                    yield return null;
                    StartCoroutine(Reload());
                }
                RefreshDisplay();
            }
            else if (activeWeapon != primaryWeapon)
            {
                activeWeapon = primaryWeapon;
                avatar.SwapWeapon(true);
                if (secondaryWeapon != -1)
                {
                    weaponSwitchButton.guiTexture.texture = switchIcon[secondaryWeapon];
                }
                RefreshDisplay();
            }
        }
        // Runs even when the swap was refused. Once the secondary has neither clip nor reserve
        // rounds left, the button shows icon 0.
        if (secondaryWeapon >= 0 && ammoClip[secondaryWeapon] < 1 && ammoAmount[secondaryWeapon] < 1)
        {
            weaponSwitchButton.guiTexture.texture = switchIcon[0];
        }
    }

    public virtual void SwapWeapon () {
        StartCoroutine(SwapWeapon(false));
    }

     /// <summary>
     /// Hides the switch button when there is no secondary weapon (-1). It then forces a return to
     /// the primary.
     /// </summary>
     public virtual void SwitchToStandardWeapon () {
        if (secondaryWeapon == -1)
        {
            weaponSwitchButton.active = false;
        }
        else
        {
            weaponSwitchButton.active = true;
            weaponSwitchButton.guiTexture.texture = switchIcon[secondaryWeapon];
        }
        StartCoroutine(SwapWeapon(true));
    }
    
    /// <summary>
    /// Sets the secondary weapon, its button icon when the id is in range, and its two sound slots.
    /// </summary>
    public virtual void ChangeSecondaryWeapon (int id) {
        secondaryWeapon = id;
        if (id > 0 && id < switchIcon.Length)
        {
            weaponSwitchButton.guiTexture.texture = switchIcon[id];
        }
        // Sound names come in pairs per weapon id: index (id-1)*2 holds the fire sound and the
        // next one the reload sound. They fill AudioController slots 4 and 5, which Shoot and
        // Reload play for every weapon but 0. With no secondary weapon (id 0 or less) both are
        // empty.
        if (id > 0 && secondaryWeaponSoundNames[(id - 1) * 2] != String.Empty)
        {
            AudioController.sound[4] = (AudioClip)Resources.Load(secondaryWeaponSoundNames[(id - 1) * 2], typeof(AudioClip));
        }
        else
        {
            AudioController.sound[4] = null;
        }
        if (id > 0 && !String.IsNullOrEmpty(secondaryWeaponSoundNames[(id - 1) * 2 + 1]))
        {
            AudioController.sound[5] = (AudioClip)Resources.Load(secondaryWeaponSoundNames[(id - 1) * 2 + 1], typeof(AudioClip));  
        }
        else
        {
            AudioController.sound[5] = null;
        }
        // If a secondary weapon is in hand, it is replaced with the new one right away. Weapon 0
        // in hand is left alone.
        if (activeWeapon != 0 && activeWeapon != secondaryWeapon)
        {
            activeWeapon = secondaryWeapon;
        }
    }
    
    /// <summary>
    /// Adds rounds to a weapon's reserve, capped at ammoMax. Example: max 50, reserve 45, adding 10
    /// leaves 50.
    /// </summary>
    public virtual void AddAmmoToWeapon(int id, int amount)
    {
        ammoAmount[id] += amount;
        if(ammoAmount[id] > ammoMax[id])
        {
            ammoAmount[id] = ammoMax[id];
        }
    }
    
    public virtual void Update () {
    }
    
    public virtual void Main () {
    }
    
    public WeaponController () {
    }

}
