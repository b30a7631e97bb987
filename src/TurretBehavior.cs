using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Locks on when the player is in radius with enough notoriety, charges, fires repeatedly, and
/// sleeps after idling.
/// </summary>
public class TurretBehavior : MonoBehaviour
{
    //target info
    [Header("Target Info")]
    Target target;
    TargetInfo targetInf;
    RotateObject rotObj;

    [Header("Turret Info")]
    //turret models
    public float timeBeforeDisable = 5f;
    public Transform turretBarrel;

    //projectileInfo
    public Transform gunEnd;
    public GameObject projectile;
    public GameObject lockonReticle;
    public Animator turretAnim;
    public float Radius;
    float orgRadius;
    public float timeBetweenShots;
    public int maxProjectiles;
    public float chargeTime;
    public bool isShooting;
    public bool isLockedOn;
    public bool isDisabled;
    bool isDisabling;
    [Range(0,60)]
    public int notorietyNeeded;
    public ParticleSystem muzzleFlash;

    [Header("Behaviors")]
    public bool facePlayer = true;
    public bool clampRotY; //adds extra clamping to verify the turret doesnt tilt vertically

    //Audio
    [Header("Audio")]
    public AudioSource aSrc;
    public AudioClip shootSFX;
    public AudioClip searchSFX;

    //player info
    [Header("Player Info")]
    Player playerInf;
    Transform playerTarget;


    // Start is called before the first frame update
    void Start()
    {
        playerInf = Player.current;
        playerTarget = playerInf.transform;
        target = GetComponent<Target>();
        targetInf = target.targetInf;
        rotObj = target.targetSpin;
        orgRadius = Radius;
        aSrc.Stop();
        // Puts the turret to sleep immediately at start.
        StartCoroutine("DisableTurret", 0);
    }

    // Update is called once per frame
    void Update()
    {

        if (playerInf.isDead)
        {
            // A sleep timer already running is left to finish, so the turret still goes to sleep.
            if (!isDisabling)
                StopAllCoroutines();
            ResetTurret();
            return;
        }

        if (Vector3.Distance(transform.position, playerTarget.position) < Radius) //locks turret onto player
        {
            if (playerInf.Notoriety < notorietyNeeded)
            {
                // Skips both locking on and resetting, so the turret keeps whatever state it had.
                return;
            }

            if (turretAnim.GetBool("isDisabled"))
            {
                turretAnim.SetTrigger("enableTurret");
                turretAnim.SetBool("isDisabled", false);
            }

            isDisabled = false;
            isDisabling = false;
            // The player is back in range, so any pending sleep is cancelled.
            StopCoroutine("DisableTurret");
            if (facePlayer)
            {
                Vector3 targetDir = playerTarget.position - turretBarrel.position;
                if (clampRotY)
                    targetDir.y = 0;

                turretBarrel.rotation = Quaternion.LookRotation(targetDir.normalized);
                turretBarrel.rotation = turretBarrel.rotation * Quaternion.Euler(new Vector3(0f, 90f, 0f));

            }

            rotObj.enabled = false;

            if (!isLockedOn)
            {
                // Widened by 100 while locked on so the player must move well away to break the
                // lock.
                Radius += 100;
                isLockedOn = true;
            }

            if (!isShooting)
            {
                StopCoroutine("ShootEm");
                // Stopping first ensures only one charge runs at a time.
                StartCoroutine("ShootEm", chargeTime);
                isShooting = true;
            }

        }
        else //deactivates turret after time if player isnt near
        {
            ResetTurret();
        }

    }

    //resets turret back to idle position
    void ResetTurret()
    {
        Radius = orgRadius;
        isLockedOn = false;
        isShooting = false;
        rotObj.enabled = true;
        // Ends a charge still running and the repeating fire started by ShootEm.
        StopCoroutine("ShootEm");
        turretAnim.SetBool("isCharging", false);
        CancelInvoke("ShootProj");

        // isDisabling is true only after a sleep timer has started, so the search loop plays while
        // counting down.
        if (!aSrc.isPlaying && isDisabling) //plays turret audio during idle
            aSrc.Play();

        //disables turret after a certain time
        if (!isDisabling)
        {
            // Started once per idle stretch; re-entering range clears the flag.
            StartCoroutine("DisableTurret", timeBeforeDisable);
            isDisabling = true;
        }
    }

    //disables turret after certain amount of time , acts as a "sleep" state for efficiency
    //could be used as a stealth mechanic if you attack it before it does this
    IEnumerator DisableTurret(float time)
    {
        aSrc.clip = searchSFX;
        aSrc.loop = true;
        yield return new WaitForSeconds(time);
        turretAnim.SetBool("isDisabled", true);
        isDisabled = true;
        aSrc.clip = null; //stops sounds after turret is disabled
    }

    IEnumerator ShootEm(float time) //turret charge up before shooting
    {
        turretAnim.SetBool("isCharging", true);
        ObjectPool.PlaySound(targetInf.sighted, 0.5f);
        yield return new WaitForSeconds(time);
        turretAnim.SetBool("isCharging", false);
        // Fires immediately, then every timeBetweenShots until ResetTurret cancels it.
        InvokeRepeating("ShootProj", 0f, timeBetweenShots);
    }

    //spawns projectiles
    void ShootProj()
    {

        aSrc.PlayOneShot(shootSFX, 0.5f);
        muzzleFlash.Play();
        turretAnim.SetTrigger("shoot");
        GameObject go = ObjectPool.Spawn(projectile.name, gunEnd.position, Quaternion.identity);
        // When facing the player the projectile keeps identity rotation; otherwise it takes the
        // barrel's facing.
        if (!facePlayer)
        {
            go.GetComponent<EnemyProjectile>().SetLookRotation(gunEnd);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, Radius);
    }
}
