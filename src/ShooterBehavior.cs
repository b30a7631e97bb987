/*
 * Drives a shooting enemy. LateUpdate decides detection from distance, hurt state and player
 * notoriety, grows or shrinks a detection radius, aims torso and body at the player, and starts
 * shooting bursts. FixedUpdate pushes a detected enemy toward the player until
 * stoppingPointRadius, then strafes and sometimes hops back. The isShooting and isStrafing flags
 * keep to one burst and one strafe at a time, and StopAllCoroutines on death or lost detection
 * ends both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShooterBehavior : MonoBehaviour
{
    //target info
    [Header("Target Info")]
    public Transform Torso;
    Target target;
    TargetInfo targetInf;
    Rigidbody targetRB;

    //player info
    [Header("Player Info")]
    Player playerInf;
    Transform playerTarget;


    //projectiles
    [Header("Target FX")]
    public ParticleSystem muzzleFlash;
    Animator targetAnim;

    //Audio
    [Header("Audio")]
    public AudioSource aSrc;
    public AudioClip shootSFX;

    //projectileInfo
    [Header("Projectiles")]
    public GameObject projectile;
    public Transform gunEnd;
    [Range(6, 18)]
    public int maxShots = 10;
    public float fireRate = .5f;
    public float reloadTime = 3.5f;
    bool isShooting;

    //behavior Vars
    [Header("Behavior Settings")]
    public TargetMover targetMov;

    // Start is called before the first frame update
    void Start()
    {

        target = GetComponent<Target>();
        targetInf = target.targetInf;
        targetRB = target.targetRB;

        playerInf = Player.current;
        playerTarget = playerInf.transform;

        // Seeds tempRadius with the mover's base Radius; the local Radius starts there and returns
        // there as the player leaves.
        targetMov.tempRadius = targetMov.Radius;

        targetAnim = target.targetAnim;
        Radius = targetMov.tempRadius;
    }

    /// <summary>
    /// Detection radius that changes by 1 per LateUpdate, growing toward aggroRadius while detected
    /// and shrinking back toward tempRadius otherwise.
    /// </summary>
    float Radius;
    // Update is called once per frame
    void LateUpdate()
    {
        // A dead player or dead enemy stops the burst and strafe coroutines and skips all aiming.
        if (playerInf.isDead || target.Health <= 0)
        {
            StopAllCoroutines();
            return;
        }
        

        // Below notoriety 50, detection depends on range or being hurt; at 50 or more the enemy
        // always tracks the player.
        if (playerInf.Notoriety < 50)
        {
            if (Vector3.Distance(transform.position, playerTarget.position) < Radius || target.isHurt)
            {
                if (!targetMov.detectedPlayer)
                {
                    if (targetInf.sighted)
                    {
                        ObjectPool.PlaySound(targetInf.sighted, 0.2f);
                    }

                    if(targetAnim)
                    {
                        targetAnim.SetTrigger("sighted");
                    }

                    // On first sighting the enemy hops by setting upward velocity to 30 and
                    // keeping horizontal speed.
                    targetRB.velocity = new Vector3(targetRB.velocity.x, 30, targetRB.velocity.z);
                    targetMov.detectedPlayer = true;
                }
                // For example, from 20 toward an aggroRadius of 40 takes 20 frames, so the player
                // must move further away to escape.
                if (Radius < targetMov.aggroRadius)
                {
                    Radius++;
                }

            }
            else
            {
                if (Radius > targetMov.tempRadius)
                {
                    Radius--;
                }
                targetMov.detectedPlayer = false;

                if (targetAnim)
                    targetAnim.SetBool("isRunning", false);
            }
        }
        else
        {
            targetMov.detectedPlayer = true;
        }
        if (targetMov.detectedPlayer == true)
        {
            Vector3 targetDir = Player.current.transform.position - transform.position;
            // Built before y is flattened, so the torso also pitches up or down toward the player.
            Quaternion lookRot = Quaternion.LookRotation(targetDir);


            if (targetRB.velocity.magnitude > 5 && targetAnim)
            {
                targetAnim.SetBool("isRunning", true);
            }

            // Each frame covers 40% of the remaining angle, which gives a smoothed follow.
            Torso.rotation = Quaternion.Slerp(Torso.rotation, lookRot, 0.4f);


            // Flattening y keeps the body and model upright, turning only around the vertical
            // axis.
            targetDir.y = 0;
            transform.rotation = Quaternion.LookRotation(targetDir.normalized);
            target.TargetModel.transform.rotation = Quaternion.LookRotation(targetDir.normalized);
            // ModelAdjust is applied after the look rotation, as an offset in the model's own
            // frame.
            target.TargetModel.transform.rotation = target.TargetModel.transform.rotation * Quaternion.Euler(target.ModelAdjust);


            //shooting
            if (!isShooting)
            {
                // Integer Random.Range excludes the max, so maxShots 10 gives bursts of 7 to 9
                // shots.
                StartCoroutine("ShootProj", Random.Range(maxShots-3,maxShots));
                isShooting = true;
            }


        }
        else
        {
            // Losing detection cancels the burst; the next sighting starts a new one.
            StopAllCoroutines();
            isShooting = false;
        }

    }

    private void FixedUpdate()
    {
        if (target.Health <= 0)
        {
            if (targetAnim)
                targetAnim.SetBool("isDead", true);
            return;
        }
        //handles various AI Behaviors
        if (targetMov.detectedPlayer)
        {
            // Outside stoppingPointRadius, a forward force pushes along the enemy's facing, which
            // LateUpdate aims at the player.
            if (Vector3.Distance(transform.position, playerTarget.position) > targetMov.stoppingPointRadius)
            {
                targetRB.AddRelativeForce(0f, 0f, targetMov.runSpeed * 10f);
            }
            if (Vector3.Distance(transform.position, playerTarget.position) < targetMov.stoppingPointRadius)
            {
                // One roll from 0 to 499 is shared by the retreat-hop check (150) and the
                // strafe-direction check (50).
                int ran = Random.Range(0, 500);

                if (ran == 150)
                {
                    // A 1-in-500 chance per physics step of a backward impulse plus a jump.
                    targetRB.AddRelativeForce(0f, 0f, -targetMov.runSpeed * 12f, ForceMode.Impulse);
                    targetRB.velocity = new Vector3(targetRB.velocity.x, targetMov.jumpVelocity, targetRB.velocity.z);
                }

                if (!isStrafing)
                {
                    if (ran == 50)
                    {
                        // Multiplying by 1 keeps the direction, so a roll of 50 repeats the last
                        // side; any other roll flips it, so strafes mostly alternate.
                        strafeVelocity = strafeVelocity * 1;
                    }
                    else
                    {
                        strafeVelocity = -strafeVelocity;
                    }
                    // StrafeMe pushes with the strafeVelocity field rather than its parameter, so
                    // the sign set just above is the one applied.
                    StartCoroutine("StrafeMe", strafeVelocity);
                    isStrafing = true;
                }

                int stopStrafeChance = 50;
                // A 1-in-100 chance per physics step cuts a strafe short; the next step in range
                // starts a new one.
                if (Random.Range(0, 100) == stopStrafeChance && isStrafing)
                {
                    StopCoroutine("StrafeMe");
                    isStrafing = false;
                }

            }
            else
            {
                // This only clears the flag, so a running StrafeMe continues until its countdown
                // ends.
                isStrafing = false;
            }
        }

        if (target.IsGrounded)
        {
            targetMov.isJumping = false;
        }
    }

    //launches projectile
    public IEnumerator ShootProj(int shots)
    {
        // Random delay before the first shot of each burst.
        yield return new WaitForSeconds(Random.Range(0.9f, 1.5f));
        setShots = shots;
        while (setShots > 0)
        {
            aSrc.PlayOneShot(shootSFX, 0.5f);
            GameObject go = ObjectPool.Spawn(projectile.name, gunEnd.position, Quaternion.identity);
            go.GetComponent<EnemyProjectile>().SetLookRotation(gunEnd);
            setShots--;
            yield return new WaitForSeconds(fireRate);
        }

        // isShooting clears only after the reload wait, so LateUpdate starts the next burst only
        // then.
        yield return new WaitForSeconds(reloadTime);
        isShooting = false;
    }
    //AI behaviors
    public float strafeVelocity = 50f;
    public float strafeLength = 2.5f;
    bool isStrafing;
    float strafeCountDown;
    int setShots;
    /// <summary>
    /// Each pass waits at least 0.01 s, adds strafeVelocity sideways as a velocity change, and
    /// takes Time.deltaTime off the countdown, so strafeLength 2.5 lasts about 2.5 seconds.
    /// </summary>
    IEnumerator StrafeMe(float velocity)
    {
        strafeCountDown = strafeLength;

        while (strafeCountDown > 0)
        {
            yield return new WaitForSeconds(0.01f);
            targetRB.AddRelativeForce(strafeVelocity, 0f, 0f, ForceMode.VelocityChange);
            strafeCountDown -= Time.deltaTime;
        }

    }
}
