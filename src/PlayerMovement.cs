/*
 * Moves the player on foot. Update reads joypad or keyboard input, turns the body to the camera
 * yaw, latches ground jump presses and counts quick sideways taps for a strafe jump. FixedUpdate
 * applies run, strafe and sprint impulses, keeps the sprint counter and starts the jump. After a
 * jump the JumpAccel coroutine adds lift for a short time while jump stays held, so a longer hold
 * gives a higher jump.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [Header("Player Information")]
    private Player playerInf;
    private Animator playerAnim;
    /// <summary>
    /// Not set here, yet SetParams reads it during Start, so it has to be assigned before Start
    /// runs.
    /// </summary>
    [HideInInspector] public CharacterInfo charInf;

    private Rigidbody playerRB;
    public ParticleSystem sprintSweat;
  
    [Header("Camera")]
    private CameraFollowTELRILIN camInf;

    [Header("Inputs")]
    public bool ifJumpPressed;
    private float horiz;
    private float vert;
    private float StrafeLock;
    private float Focus;
    private float Jump;

    [Header("Gravity")]
    private float jumpVelocity;

    /// <summary>
    /// Count of horizontal taps on the ground, minus for left and plus for right; StrafeJumpTimer
    /// clears it 0.2 seconds after the first tap.
    /// </summary>
    public int strafeJumpInput;
    bool isStrafeJumping;

    public float runSpeed;
    /// <summary>
    /// Rises by one per physics step while sprinting and falls by one otherwise; the extra sprint
    /// push is given only below 80% of maxStamina.
    /// </summary>
    public float currentStamina;
    float maxStamina;
    bool isSprinting;
    private int currentJumpAccelTime;

    void Start()
    {
        playerInf = GetComponent<Player>();
        playerAnim = playerInf.playerVis.playerAnim;
        playerRB = playerInf.playerRB;
        camInf = CameraFollowTELRILIN.current;

        SetParams();
    }

    /// <summary>
    /// Copies charInf.RunSpeed into runSpeed, which scales the walk and strafe impulses; the sprint
    /// push reads charInf.RunSpeed directly.
    /// </summary>
    public void SetParams()
    {
        runSpeed = charInf.RunSpeed;
    }

    void Update()
    {
        if (Time.timeScale == 0)
            return;

        Focus = Input.GetAxis("Fire2");
        Jump = Input.GetAxis("Jump");
        // Both Player flags are forced off every frame while this component runs.
        playerInf.isSpinning = false;
        playerInf.isDrifting = false;

        if (GameManager.instance.UsingJoyPad)
        {
            horiz = Input.GetAxis("Joy_LStick Horizontal");
            vert = Input.GetAxis("Joy_LStick Vertical");
            StrafeLock = Input.GetAxisRaw("Fire3");
        }
        else
        {
            horiz = Input.GetAxis("Horizontal");
            vert = Input.GetAxis("Vertical");
            StrafeLock = Input.GetAxisRaw("Fire3");
        }

        // Moving turns the body to the camera yaw; the visual rotation is refreshed only while
        // Fire2 is not held.
        if (horiz != 0 || vert != 0)
        {
            if(Focus == 0)
                playerInf.playerVis.RotRefresh();

            transform.rotation = Quaternion.Euler(0, camInf.rotY, 0);
        }

        if (Input.GetButtonDown("Jump") && playerInf.IsGrounded)
            ifJumpPressed = true;

        Mathf.Clamp(strafeJumpInput, -3, 3);

        if (Input.GetButtonDown("Horizontal") && playerInf.IsGrounded)
        {
            // Taps in opposite directions cancel, so left then right returns the count to 0; only
            // two taps the same way before the timer clears trigger the jump.
            if (horiz < 0)
                strafeJumpInput -= 1;
            else
                strafeJumpInput += 1;

            if (strafeJumpInput >= 2 || strafeJumpInput <= -2)
                {
                // The sideways push scales with the count, so ±2 gives an 18000 impulse in that direction.
                playerRB.AddRelativeForce(9000 * strafeJumpInput, 0, 0, ForceMode.Impulse);
                // Vertical speed is set rather than added, so the jump does not depend on the
                // current fall speed.
                playerRB.velocity = new Vector3(playerRB.velocity.x, charInf.ftJumpStrength, playerRB.velocity.z);
                StopCoroutine("StrafeJumpTimer");
                ObjectPool.PlaySound(charInf.jumpSFX[Random.Range(0, charInf.jumpSFX.Length)], 0.4f);

                strafeJumpInput = 0;
                isStrafeJumping = false;
                }
            
        }

        // The timer starts on the first tap only; isStrafeJumping keeps later taps from restarting
        // it.
        if (strafeJumpInput != 0 && !isStrafeJumping)
        {
            isStrafeJumping = true;
            StartCoroutine("StrafeJumpTimer");
        }

        // jumpHold and sprintStamina are re-read every frame, so changes in charInf take effect at
        // once.
        jumpVelocity = charInf.jumpHold;
        maxStamina = charInf.sprintStamina;
    }

    IEnumerator StrafeJumpTimer()
    {
        yield return new WaitForSeconds(0.2f);
        strafeJumpInput = 0;
        isStrafeJumping = false;
    }

    private void FixedUpdate()
    {
        PlayerMove();
    }

    /// <summary>
    /// Forward impulse is 4 times and backward 3.4 times runSpeed per unit of stick, strafing 3.8
    /// times; sprint adds charInf.RunSpeed times 2.08 forward.
    /// </summary>
    public void PlayerMove()
    {
        if(horiz != 0 && vert != 0 )
        {
            if(GameManager.instance.UsingJoyPad)
                playerRB.velocity *= 0.998071f;
            else
                playerRB.velocity *= 0.978071f;
        }

        if (vert != 0)
        {
            if(vert > 0)
                playerRB.AddRelativeForce(0, 0, runSpeed * vert * 4, ForceMode.Impulse);

            if (vert < 0)
                playerRB.AddRelativeForce(0, 0, runSpeed * vert * 3.4f, ForceMode.Impulse);

            // Sprint needs Fire3 fully held and forward input; releasing Fire3 ends it.
            if (StrafeLock == 1 && vert > 0 && currentStamina < maxStamina * 0.8f)
            {
                isSprinting = true;
                playerRB.AddRelativeForce(0, 0, charInf.RunSpeed * vert * 2.08f, ForceMode.Impulse);
            }
                       
            if(StrafeLock == 0 || vert == 0)
                isSprinting = false;
        }

        if (isSprinting && playerRB.velocity.magnitude > 3 && vert > 0) 
        {
            // With maxStamina 100, animation speed rises by 0.02 per step up to 1.24; at 80 the
            // sweat effect plays, animation speed resets to 1 and the extra push stops until the
            // count falls below 80.
            if (playerAnim.speed < 1.24f && !sprintSweat.isPlaying)
                playerAnim.speed += 0.02f;

            if (currentStamina < maxStamina)
                currentStamina += 1;
            else
                currentStamina = maxStamina;


            if (currentStamina >= maxStamina * 0.8f && !sprintSweat.isPlaying)
            {
                playerAnim.speed = 1f;
                sprintSweat.Play();
            }
        }
            

        else
        {
            if (playerAnim.speed > 1f)
                playerAnim.speed -= 0.02f;

            if (currentStamina > 0)
                currentStamina -= 1;
          
            sprintSweat.Stop();
        }

        if (horiz != 0)
        {
            playerRB.AddRelativeForce(runSpeed * horiz * 3.8f, 0, 0, ForceMode.Impulse);
        }

        // The latched jump sets vertical speed and starts JumpAccel for the held-jump lift.
        if (ifJumpPressed)
        {
            ObjectPool.PlaySound(charInf.jumpSFX[Random.Range(0, charInf.jumpSFX.Length)], 0.4f);
            playerRB.velocity = new Vector3(playerRB.velocity.x, charInf.ftJumpStrength, playerRB.velocity.z);
            StartCoroutine("JumpAccel");
            ifJumpPressed = false;
        }
    }

    /// <summary>
    /// Makes up to 35 waits, each lasting at least one frame. While airborne, rising, holding jump
    /// and not holding Fire3, it adds minus gravity.y times jumpHold times deltaTime upward: with
    /// gravity -9.81, jumpHold 2 and deltaTime 0.02 that is about 0.39 per tick.
    /// </summary>
    IEnumerator JumpAccel() //A fancy jump mechanic
    {
        currentJumpAccelTime = 35;

        while (currentJumpAccelTime > 0)
        {
            yield return new WaitForSeconds(0.01f);

            if(!playerInf.IsGrounded)
            {
                if (playerRB.velocity.y > 0 && Input.GetButton("Jump") && StrafeLock == 0)
                    playerRB.velocity -= Vector3.up * Physics.gravity.y * jumpVelocity * Time.deltaTime;
            }

            else
            {
                    // This stops only this routine, so a running StrafeJumpTimer still clears the tap count.
                    StopCoroutine("JumpAccel");
            }

            currentJumpAccelTime -= 1;
        }
    }
}
