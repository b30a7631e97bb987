/*
 * Drives the player's Rigidbody in hoverboard mode. Update samples joypad or keyboard axes, then
 * runs jumping, crouch grinding and air flips, particle effects and the release of a drift charge.
 * FixedUpdate applies acceleration, strafing and the jump lift, then builds and spends drift spin.
 * Both loops and the DriftPrep and ChargeAttack coroutines share the condition flags, DriftBoost
 * and accel. Drift charge builds while jump and a direction are held on the ground at speed.
 * Letting go of jump turns the charge into a speed boost, with a short window in which a target
 * ahead takes damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start does not assign charInf, playerVis, playerAnim or Base, yet Update and FixedUpdate read
/// them, so they have to be set before the first frame runs.
/// </summary>
public class PlayerHoverBoard : MonoBehaviour
{
    [Header("Player References")]
    private Player playerInf;
    [HideInInspector] public CharacterInfo charInf;
    [HideInInspector] public PlayerVisual playerVis;

    [HideInInspector] public Animator playerAnim;

    private Rigidbody playerRB;
    private CapsuleCollider playerCollider;

    [HideInInspector] public Transform playerModel;
    [HideInInspector] public Transform Base, Torso;

    [Header("Camera / UI")]
    private CameraFollowTELRILIN camInf;
    private CharacterUI charUI;
    private ObjectShake camShake;

    [Header("Hoverboard Values")]
    public float accel;
    public int trickCounter;

    /// <summary>
    /// Copied from Player at the start of every HoverJump call, so these only mirror Player's
    /// counters as of that frame.
    /// </summary>
    private float airTime;
    private int maxJumps;
    private int currentJumps;
    /// <summary>
    /// Set in Update by HoverJump and consumed once by HoverMove in FixedUpdate, carrying a ground
    /// jump press across to the physics step.
    /// </summary>
    private bool ifJumpPressed;

    /// <summary>
    /// Charge built while drifting; its share of charInf.DriftBoostMax gates sparks (50%), the spin
    /// sound (60%), the Slingshot trick (70%) and contact damage (50%).
    /// </summary>
    public float DriftBoost;
    /// <summary>
    /// Earliest Time.time at which drift contact damage may hit again.
    /// </summary>
    private float nextDamage;

    [Header("Hoverboard Conditions")]
    public bool isDrifting;
    public bool isSpinning;
    public bool isCharging;
    public bool isGroundGrinding;
    public bool isTricking;

    [Header("Effects")]
    public GameObject hoverTrail, impactKickEffect, driftSparkEffect;
    public ParticleSystem hoverGrindCloud;

    private ParticleSystem impactKick, driftSpark;
    /// <summary>
    /// Latch so one strafe press plays a single impact kick; cleared once horiz returns to 0.
    /// </summary>
    bool impactKicked;   
    /// <summary>
    /// Keeps the drift spin sound from being restarted every physics step while charge stays at or
    /// above 60%.
    /// </summary>
    private bool DriftSpinSFX;

    [Header("Input Values")]
    private float horiz;
    private float vert;
    private float Jump;
    private float Focus;
    private float ctrlButton;
    private float StrafeLock;

    #region Start, Awake and Initialization of Common Variables
    void Start()
    {
        playerInf = GetComponent<Player>();
        playerRB = playerInf.playerRB;
        playerCollider = GetComponent<CapsuleCollider>();
        playerModel = playerInf.playerModel.transform;

        charUI = CharacterUI.current;
        camInf = CameraFollowTELRILIN.current;
        camShake = Camera.main.GetComponent<ObjectShake>();

        EffectInit();
    }

    /// <summary>
    /// Attaches a PositionSet to both effect objects so they follow the player, the impact kick 3
    /// units and the sparks 2 units below it; impactKickEffect and driftSparkEffect must be
    /// assigned before Start.
    /// </summary>
    void EffectInit()
    {     
        impactKick = impactKickEffect.GetComponent<ParticleSystem>();
        PositionSet pS = impactKickEffect.AddComponent<PositionSet>();
        pS.SetToPlayer = true;
        pS.positionAdjust = new Vector3(0, -3, 0);

        driftSpark = driftSparkEffect.GetComponent<ParticleSystem>();
        PositionSet pSpark = driftSparkEffect.AddComponent<PositionSet>();
        pSpark.SetToPlayer = true;
        pSpark.positionAdjust = new Vector3(0, -2, 0);
    }
    #endregion

    void Update()
    {
        // A timescale of zero or less counts as paused: no input is sampled and no state changes
        // until time resumes.
        if (Time.timeScale <= 0)
            return;

        Jump = Input.GetAxis("Jump");
        Focus = Input.GetAxis("Fire2");
        ctrlButton = Input.GetAxis("Crouch");

        // Joypad and keyboard use different axis names, but both paths fill the same fields, so
        // later code does not depend on the device.
        if (GameManager.instance.UsingJoyPad)
        {
            horiz = Input.GetAxis("Joy_LStick Horizontal");
            vert = Input.GetAxis("Joy_LStick Vertical");
            StrafeLock = Input.GetAxisRaw("JoyTrigger");
        }
        else
        {
            horiz = Input.GetAxis("Horizontal");
            vert = Input.GetAxis("Vertical");
            StrafeLock = Input.GetAxis("Fire3");
        }

        // The drift bar shows the charge left by the last physics step; ChargeParams runs last and
        // may zero it when jump is released.
        charUI.DriftbarUpdate(DriftBoost);
        HoverJump();
        GroundGrindParams();
        HoverEffects();
        ChargeParams();
    }

    /// <summary>
    /// Clears the speed ramp and drift charge and stops both particle effects; the condition flags
    /// are left as they are.
    /// </summary>
    public void ResetHov()
    {
        accel = 0;
        DriftBoost = 0;
        impactKick.Stop();
        driftSpark.Stop();
    }

    void ChargeParams()
    {
        // Jump released while charge remains: ChargeAttack zeroes DriftBoost before its first
        // yield, so this fires only on the first frame after release. With DriftBoostMax 100,
        // releasing at 80 exceeds 70 and scores Slingshot.
        if(Jump == 0 && DriftBoost > 0)
        {
            playerVis.RotRefresh();

            if(DriftBoost > (charInf.DriftBoostMax * 0.7f))
                ScoreManager.current.FormTrick("Slingshot", 15, 0);

            StartCoroutine("ChargeAttack");
        }
            

        // While the window is open, a sphere of radius 5 is swept 55 units forward; the first hit
        // tagged target takes 10 to 24 damage (integer Random.Range excludes 25), then the window
        // closes, so one charge damages one target.
        if(isCharging)
        {
            foreach (RaycastHit hitTarget in Physics.SphereCastAll(
                transform.localPosition,
                5, transform.forward, 55))
            {
                if (hitTarget.collider.CompareTag("target"))
                {                    
                    ScoreManager.current.FormTrick("Ramburst", 5, 0);
                  
                    hitTarget.collider.GetComponentInParent<Target>().RecieveDamage(Random.Range(10, 25), true);
                    camShake.Shake(0.5f, 0.95f);
                    // Stopping the coroutine cancels its pending 0.2 second wait, so isCharging
                    // stays false as set below.
                    StopCoroutine("ChargeAttack");     
                    isCharging = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Converts stored charge into a dash: the charge is taken and drifting cleared at once, after
    /// 0.05 seconds the hit window opens and Player.SpeedBoost gets 20 times the charge (80 gives
    /// 1600), and the window closes 0.2 seconds later.
    /// </summary>
    IEnumerator ChargeAttack()
    {
        float tempBoost = DriftBoost;

        DriftBoost = 0;
        isSpinning = false;
        isDrifting = false;

        yield return new WaitForSeconds(0.05f);

        isCharging = true;

        playerInf.SpeedBoost(tempBoost * 20);

        yield return new WaitForSeconds(0.2f);
        isCharging = false;

    }

    /// <summary>
    /// On the ground it frees the model's rotation lock when Fire2 is not held, and unless crouch
    /// is held it latches a jump press for HoverMove and resets Player.jumps; with crouch held it
    /// returns first, so jumps are not reset.
    /// </summary>
    public void HoverJump()
    {
        currentJumps = playerInf.jumps;
        maxJumps = playerInf.maxJumps;
        airTime = playerInf.airTime;

        if (playerInf.IsGrounded)
        {
            if (playerVis.slerpLock && Focus == 0)
            {
                playerVis.slerpLock = false;
                playerVis.RotRefresh();
            }

            if (ctrlButton != 0)
                return;

            if (Input.GetButtonDown("Jump"))
                ifJumpPressed = true;

            playerInf.jumps = 0;
        }       

        else if (Input.GetButtonDown("Jump") && currentJumps < maxJumps)
        {
            // In the air each press up to maxJumps spends one jump on a forward dash impulse of
            // 24500 and locks the model into a random rotation until it lands with Fire2 released.
            ifJumpPressed = true;
            playerInf.jumps += 1;

            playerRB.AddRelativeForce(0, 0, 24500, ForceMode.Impulse);
            AudioManager.instance.Play("hover_jumpdash");

            playerVis.slerpLock = true;
            playerVis.RandomRot();
        }  
    }

    /// <summary>
    /// Handles crouch: it blocks Player switching, flips the model during long air time, and runs
    /// ground grinding, which lowers drag and scores tricks while moving on the ground.
    /// </summary>
    void GroundGrindParams()
    {        
        if (ctrlButton != 0)
            playerInf.canSwitch = false;

        //Fancy Shmancy Air Flippin!!
        if (playerInf.OnRail)
        {
            isGroundGrinding = false;
            return;
        }

        // Flip rate grows with air time: at airTime 8 the model pitches at 95.5 times 8, or 764
        // degrees per second, and past 10 the Cyclone trick is scored every frame.
        if (!playerInf.IsGrounded && Input.GetButton("Crouch") && airTime > 5)
        {
            if (airTime > 10)
                ScoreManager.current.FormTrick("Cyclone", 1, 0.05f);

            if (!playerInf.OnRail)
            {
                playerModel.Rotate(95.5f * airTime * Time.deltaTime, 0, 0, Space.Self);

                // Holding the horizontal button adds a fixed yaw of 95.5 degrees per second on top
                // of the pitch.
                if (Input.GetButton("Horizontal"))
                {
                    playerModel.Rotate(0, 95.5f * Time.deltaTime, 0, Space.Self);
                }
            }

            else
            {
                playerModel.Rotate(0, 2925.5f * Time.deltaTime, 0, Space.Self);
            }
        }

        if (isGroundGrinding)
        {
            if (playerInf.IsGrounded)
            {
                // Above speed 3 the cloud and grind animation run and a trick is scored every
                // frame: SoulSweep above 500, Soulgrind otherwise.
                if (playerRB.velocity.magnitude > 3)
                {
                    hoverGrindCloud.Play();
                    playerAnim.SetBool("isGrinding", true);

                    if (playerRB.velocity.magnitude > 500)
                        ScoreManager.current.FormTrick("SoulSweep", 2, 0.02f);
                    else
                        ScoreManager.current.FormTrick("Soulgrind", 1, 0.08f);
                }
                else
                {
                    hoverGrindCloud.Stop();
                    playerAnim.SetBool("isGrinding", false);
                }                  
            }

            else //Stop Spinning and Particle Effect
            {
                hoverGrindCloud.Stop();
                playerAnim.SetBool("isGrinding", false);
            }

            // Grinding uses a fixed drag of 0.5 instead of charInf.HoverDrag and ends once speed
            // drops below 3 or the board leaves the ground.
            playerRB.drag = 0.5f;

            if (playerRB.velocity.magnitude < 3 || !playerInf.IsGrounded)
                isGroundGrinding = false;
        }

        else
        {
            AudioManager.instance.Stop("hover_groundGrind");
            playerRB.drag = charInf.HoverDrag;
        }
            
        // A grind can start only with no drift and no charge left, so crouch changes neither
        // collider nor grind while drifting or holding charge.
        if(!isDrifting && DriftBoost == 0)
        {
            if (ctrlButton != 0) //Player Holds Down the Button
            {
                // Holding crouch shrinks the capsule from radius 3 and height 4.5 to 0.78 and 2; a
                // grind begins only on the ground above speed 3.
                playerCollider.radius = 0.78f;
                playerCollider.height = 2f;

                if (playerInf.IsGrounded)
                {
                    if (!isGroundGrinding)
                    {
                        if (playerRB.velocity.magnitude > 3)
                        {
                            AudioManager.instance.Play("hover_groundGrind");
                            playerVis.RotRefresh();
                            isGroundGrinding = true;
                        }

                    }                   
                }
            }

            else
            {
                playerCollider.radius = 3;
                playerCollider.height = 4.5f;

                playerRB.drag = charInf.HoverDrag;

                if (isGroundGrinding)
                {
                    playerAnim.SetBool("isGrinding", false);
                    AudioManager.instance.Stop("hover_groundGrind");

                    hoverGrindCloud.Stop();

                    // Releasing crouch mid-grind above speed 3 sets vertical velocity to 360 and
                    // fires the jump animation, hopping out of the grind.
                    if (playerRB.velocity.magnitude > 3)
                    {
                        playerRB.velocity = new Vector3(
                        playerRB.velocity.x, 360, playerRB.velocity.z);

                        playerAnim.SetTrigger("jump");
                    }
                }

                isGroundGrinding = false;
            }
        }
    }

    /// <summary>
    /// In the air only the impact kick is stopped. On the ground sparks play from half of
    /// DriftBoostMax, and the kick plays once per strafe press when not spinning, or loops while
    /// spinning above speed 100 with a direction held.
    /// </summary>
    void HoverEffects()
    {
        if (!playerInf.IsGrounded) //Bypass Effects when in air
        {
            impactKick.Stop();
            return;
        }

        if (DriftBoost >= (charInf.DriftBoostMax * 0.5f)) //Play Charge Effects
            driftSpark.Play();
        else
            driftSpark.Stop();

        ParticleSystem.MainModule ikM = impactKick.main;

        if (!isSpinning)
        {
            ikM.loop = false;

            if (horiz != 0 && !impactKicked)
            {
                AudioManager.instance.Play("hover_strafe");

                impactKick.Play();
                impactKicked = true;

                // The start rotation has opposite signs for left and right strafes.
                if (horiz < 0)
                    ikM.startRotation = 0.4263323f;

                if (horiz > 0)
                    ikM.startRotation = -0.4263323f;
            }

            if (horiz == 0)
                impactKicked = false;
        }    

        if (isSpinning)
        {
            // The isPlaying check keeps Play from being called again on a loop that is already
            // running.
            if (playerRB.velocity.magnitude > 100 && !impactKick.isPlaying)
            {
                ikM.loop = true;

                if (horiz != 0)
                {
                    impactKick.Play();
                    ikM.startRotation = 0f;
                }
                else
                    impactKick.Stop();
            }     
        }     
    }


    private void FixedUpdate()
    {
        if (Time.timeScale <= 0)
            return;

        // HoverMove runs before HoverDrift, so drift torque this step uses isDrifting as left by
        // the previous step.
        HoverMove();
        HoverDrift();
    }

    private void HoverMove()
    {
        // && binds tighter than ||, so grinding turns the body only when also moving faster than
        // 1. While spinning the heading is left alone so the drift spin is not overwritten; the
        // model follows the camera only on the ground.
        if (horiz != 0 || vert != 0 || playerInf.OnRail || isGroundGrinding && playerRB.velocity.magnitude > 1)
        {
            if (!isSpinning)
            {
                transform.rotation = Quaternion.Euler(0, camInf.rotY, 0);

                if (playerInf.IsGrounded)
                    playerModel.transform.rotation = Quaternion.Euler(0, camInf.rotY, 0);
            }
        }

        // With crouch held on the ground no force, acceleration ramp or jump is applied this step.
        if ((ctrlButton != 0 && playerInf.IsGrounded))
            return;

        // VelocityChange ignores mass, so accel is added straight to velocity along the board's
        // forward axis, scaled by the stick.
        if (vert != 0) //Determine Acceleration
            playerRB.AddRelativeForce(0, 0, accel * vert, ForceMode.VelocityChange);

        if (horiz != 0 && !playerInf.OnRail) //Determine Strafing
        {
            // Holding both axes damps velocity every physics step, by about 0.2% on joypad and
            // about 2.2% on keyboard.
            if(horiz != 0 && vert != 0)
            {
                if(GameManager.instance.UsingJoyPad)
                    playerRB.velocity *= 0.998071f;
                else
                    playerRB.velocity *= 0.978071f;
            }

            if (isDrifting)
                playerRB.AddTorque(transform.up * horiz, ForceMode.Acceleration); //Apply a Different Turn Value

            playerRB.AddRelativeForce(accel * horiz, 0, 0, ForceMode.VelocityChange);
        }    
        
        // accel falls by AccelerationRate per step without input and rises with input, then is
        // clamped to 0 to MaxSpeed; rate 2 and max 50 take 49 to 51, clamped to 50. A stopped body
        // restarts from 1.
        if (accel > 0 && vert == 0 && horiz == 0)
            accel -= charInf.AccelerationRate; //Code ensures you sneak a bit of speed when braking

        else if (accel < charInf.MaxSpeed)
            accel += charInf.AccelerationRate;

        if (accel < 0)
            accel = 0;

        if (accel > charInf.MaxSpeed)
            accel = charInf.MaxSpeed;

        if (playerRB.velocity.magnitude == 0)
            accel = 1;

        // The ground jump latched by HoverJump becomes an upward impulse of HovJumpStrength times
        // 200 with a random jump sound, then is cleared so it fires once.
        if (ifJumpPressed)
        {
            ObjectPool.PlaySound(charInf.jumpSFX[Random.Range(0, charInf.jumpSFX.Length)], 0.5f);
            playerRB.AddRelativeForce(0, charInf.HovJumpStrength * 200, 0, ForceMode.Impulse);
            ifJumpPressed = false;
        }
    }

    /// <summary>
    /// Drifting needs speed above 80 plus jump, a direction and ground held for TimeBeforeDrift.
    /// Losing speed or letting go of jump, the direction or the ground cancels the pending start.
    /// </summary>
    void HoverDrift()
    {
        // StartCoroutine is called on every physics step while the conditions hold, so several
        // DriftPrep runs can be pending; StopCoroutine by name ends them all, and once drifting
        // begins the else branch ends the rest.
        if (!isDrifting)
        {
            if (playerRB.velocity.magnitude > 80) //Requires Speed to Drift
            {
                if (Jump != 0 && horiz != 0 && playerInf.IsGrounded)                
                    StartCoroutine("DriftPrep");
                else
                    StopCoroutine("DriftPrep");
            }
            else
                StopCoroutine("DriftPrep");
        }
        else
        {
            StopCoroutine("DriftPrep");
        }

        // The spin sound starts once when charge reaches 60% of DriftBoostMax and stops below that
        // or whenever not spinning.
        if(DriftBoost >= (charInf.DriftBoostMax * 0.6f))
        {
            if(!DriftSpinSFX)
                AudioManager.instance.Play("hover_driftspin");

            DriftSpinSFX = true;
        }

        if(DriftBoost < (charInf.DriftBoostMax * 0.6f))
        {
            DriftSpinSFX = false;
            AudioManager.instance.Stop("hover_driftspin");
        }

        if (isSpinning)
        {
            // Base yaws at 35.5 times DriftBoost degrees per second, signed and scaled by horiz:
            // DriftBoost 40 with horiz -1 gives -1420 degrees per second. With no direction held
            // it spins at the full rate.
            float baseVal = DriftBoost * Time.deltaTime;

            if (horiz != 0)
                baseVal *= horiz;

            Base.Rotate(0, 35.5f * baseVal, 0, Space.Self);

            if(DriftBoost > 15)
                playerAnim.SetBool("isSpinning", true);
            else
                playerAnim.SetBool("isSpinning", false);
        }

        else
        {
            DriftSpinSFX = false;
            AudioManager.instance.Stop("hover_driftspin");
        }

        if (isDrifting)
        {
            playerRB.angularDrag = charInf.DriftTurnDrag; //If My torque % is Lower, Easier Control on drift

            // Charge decays 0.5 per physics step and grows by DriftBoostRate only while jump, a
            // direction, ground and speed above 80 all hold, so the net gain is DriftBoostRate
            // minus 0.5.
            if (DriftBoost > 0)
                DriftBoost -= 0.5f;          
            
            if (horiz != 0 && Jump != 0 && playerInf.IsGrounded && DriftBoost < charInf.DriftBoostMax)
            {
                if (playerRB.velocity.magnitude > 80)
                    DriftBoost += charInf.DriftBoostRate;
            }

            // An empty charge ends the drift and restores the normal turn drag; releasing jump
            // ends it sooner, since ChargeAttack clears both flags.
            if (DriftBoost <= 0)
            {
                playerVis.RotRefresh();
                playerRB.angularDrag = charInf.HoverTurnDrag;
                isSpinning = false;
                isDrifting = false;
            }
        }        
    }

    /// <summary>
    /// Waits charInf.TimeBeforeDrift, then starts drifting and spinning; HoverDrift stops it if a
    /// condition lapses first.
    /// </summary>
    IEnumerator DriftPrep()
    {
        yield return new WaitForSeconds(charInf.TimeBeforeDrift);

        playerVis.RotRefresh();
        isDrifting = true;
        isSpinning = true;
    }

    /// <summary>
    /// Touching a target while drifting with at least half of DriftBoostMax deals 5 to 14 damage at
    /// most once per 0.08 seconds and costs 15 charge per hit. Ignoring decay, max 100 and charge
    /// 80 gives hits at 80, 65 and 50, leaving 35.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if(collision.gameObject.CompareTag("target"))
        {
            Target target = collision.gameObject.GetComponentInParent<Target>();

            if(isDrifting)
            {
                if (DriftBoost >= charInf.DriftBoostMax / 2 && Time.time > nextDamage)
                {
                    nextDamage = Time.time + 0.08f;
                    target.RecieveDamage(Random.Range(5, 15), true);
                    DriftBoost -= 15;
                    
                }
            }
        }
    }
}
