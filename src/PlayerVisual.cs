/*
 * Drives the player's visible model from player state and input: animator parameters, leaning,
 * torso aiming toward the camera, gun-cock timing, hit blinking and death. Start hands this
 * component, its Animator and several model transforms to the player's weapon, hoverboard and
 * playerFol components. Each Update reads input and mirrors player and camera state. It then
 * either hides the model on death or runs PlayerTilt, Animations and TorsoRotations in that order.
 * HomingSeeker calls ShootAnim for each missile fired.
 */
using System.Collections;
using UnityEngine;

public class PlayerVisual : MonoBehaviour
{
    [Header("Player Info")]
    public Animator playerAnim;
    private Player playerInf;
    private PlayerHoverBoard playerHov;
    private PlayerMovement playerMov;
    private Rigidbody playerRB;
    private Weapon playerWep;
    private WeaponType weaponInf;
    private MeleeWeapon meleewepInf;

    /// <summary>
    /// Set once a gunCock coroutine is scheduled for the current weapon activation, and cleared
    /// when the weapon goes inactive.
    /// </summary>
    private bool isCocking = false;

    [Header("Character Info")]
    public CharacterInfo charInf;

    [Header("Models / Armature")]
    public Transform Base;
    public Transform Torso;
    public Transform Gun;
    public Transform HoverBoard;
    public GameObject charDeathObj;
    public Renderer[] playerRenderer;
    Vector3 torsoRotationSet = new Vector3();

    private bool deathAnim = false;
    private bool isSpinning; //Get current state from player
    private bool isDrifting; //Get current state from player
    public bool slerpLock;
    private float Tilt_z;
    private int torsoFlag; // Integer hack to toggle torso rotation overriding.

    [Header("Effects")]
    public GameObject hoverTrail;
    private ParticleSystem dustcloud;

    [Header("Camera References")]
    private CameraFollowTELRILIN camInf;
    private float rotX;
    private float rotY;

    [Header("UI")]
    private CharAvatar charAv;
    
    [Header("Inputs")]
    private float horiz;
    private float vert;

    private float StrafeLock;
    private float Jump;
    
    void Start()
    {
        playerAnim = GetComponent<Animator>();

        playerInf = Player.current;
        playerRB = playerInf.playerRB;
        playerWep = playerInf.playerWep;
        playerWep.playerVis = this;
        playerHov = playerInf.playerHov;
        playerHov.playerVis = this;
        playerHov.playerAnim = playerAnim;
        playerHov.hoverTrail = hoverTrail;
        playerHov.Base = Base;
        playerHov.Torso = Torso;
        playerInf.playerFol.playerVis = this;
        playerInf.playerFol.playerAnim = playerAnim;
        dustcloud = playerInf.dustcloud;
        camInf = CameraFollowTELRILIN.current;
        charAv = CharAvatar.current;
    }

    public void CharacterSet()
    {
        // charInf supplies the death sound, so it must be set before the player dies.
        charInf = playerInf.charInf;
    }

    void Update()
    {
        Jump = Input.GetAxis("Jump");

        if (GameManager.instance.UsingJoyPad)
        {
            horiz = Input.GetAxis ("Joy_LStick Horizontal");
            vert = Input.GetAxis ("Joy_LStick Vertical");
            StrafeLock = Input.GetAxisRaw ("JoyTrigger");
        }
        else
        {
            horiz = Input.GetAxis ("Horizontal");
            vert = Input.GetAxis ("Vertical");
            StrafeLock = Input.GetAxisRaw ("Fire3");
        }

        weaponInf = playerWep.weapons[playerWep.currentWeapon].weaponInf;
        // Cocking is scheduled once per weapon activation. When isWeaponActive turns on, gunCock
        // waits gunCockTime for the current level and then fires the gunCock trigger. When it
        // turns off, the wait is cancelled and rearmed.
        if (weaponInf.gunCockAnim)
        {
            float timeToCock = playerWep.weapons[playerWep.currentWeapon].weaponInf.gunCockTime[playerWep.currentWeaponLvl - 1];
            if (!playerWep.isWeaponActive)
            {
                isCocking = false;
                StopCoroutine("gunCock");
            }
            else if (!isCocking)
            {
                // isCocking is set only after the coroutine starts, because gunCock checks it
                // before its first wait. Setting it first would make the coroutine exit without
                // triggering.
                StartCoroutine("gunCock", timeToCock);
                isCocking = true;
            }
        }

        isSpinning = playerInf.isSpinning;
        isDrifting = playerInf.isDrifting;

        rotX = camInf.rotX;
        rotY = camInf.rotY;

        if (playerInf.isDead)
        {
            // Stops any running Blink or gunCock so they cannot show renderers or fire triggers on
            // a dead player.
            StopAllCoroutines();

            foreach (Renderer plyrRender in playerRenderer)
            {
                plyrRender.enabled = false;
            }

            // deathAnim limits the death sound and death object to one each, even if this object
            // is reactivated while the player is still dead.
            if (!deathAnim)
            {
                ObjectPool.PlaySound(charInf.deathSFX, 0.6f);
                Instantiate(charDeathObj, transform.position, transform.rotation);
                deathAnim = true;
            }

            dustcloud.Stop();

            this.gameObject.SetActive(false);
        }
        else
        {
            PlayerTilt();
            Animations();

            // While airborne with Crouch held, torso aiming is skipped for the frame.
            if(playerInf.airTime > 0f && Input.GetButton("Crouch")) {
                return;
            }

            TorsoRotations();
        }

    }

    /// <summary>
    /// Snaps the model to the player's facing: the base is turned 90 degrees about y from the root
    /// and the torso copies it. It also clears the torso override and stops any StartTurn
    /// coroutine.
    /// </summary>
    public void RotRefresh() //Hack
    {
        transform.rotation = playerInf.transform.rotation;
        Base.rotation = transform.rotation * Quaternion.Euler(0f, 90f, 0f);
        Torso.rotation = Base.rotation;
        torsoFlag = 0;
        StopCoroutine("StartTurn");
    }

    public void RandomRot()
    {
        if (isSpinning == false)
        {
            // Integer Random.Range leaves out the top value, so pitch and roll each fall between
            // -90 and 89 degrees.
            Quaternion rot = Quaternion.Euler(Random.Range(-90, 90), 0, Random.Range(-90, 90));

            Base.localRotation = rot;
        }
    }

    void TurnTorso(int flag)
    {
        torsoFlag = flag;
    }

    void TorsoRotationSet(int rotParam)
    {
        // With rotParam 5, x is -5 to 4, y is 30 and z is -5.
        torsoRotationSet = new Vector3(Random.Range(-rotParam, rotParam), rotParam * 6, -rotParam);
    }

    public IEnumerator Blink(float waitTime)
    {
        var endTime = Time.time + waitTime;

        // Each pass hides, then shows, the renderers for 0.02 seconds each, so the model always
        // ends visible. A 0.5 second blink gives about a dozen flashes.
        while (Time.time < endTime)
        {
            foreach (Renderer plyrRender in playerRenderer)
            {
                plyrRender.enabled = false;
            }
            yield return new WaitForSeconds(0.02f);

            foreach (Renderer plyrRender in playerRenderer)
            {
                plyrRender.enabled = true;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void HoldType(int holdtype)
    {
        playerAnim.SetInteger("ArmHold", holdtype);
    }

    public IEnumerator gunCock(float time) {
        if (weaponInf.gunCockAnim)
        {
            if (!isCocking)
            {
                yield return new WaitForSeconds(time);
                playerAnim.SetTrigger("gunCock");
            }
        }
    }

    void AnimAttack()
    {
        // Both attacks run if both the melee weapon and the fists are active and enabled.
        if (playerInf.playerMeleeWep.isActiveAndEnabled)
        {
            playerInf.playerMeleeWep.Attack();
        }

        if (playerInf.playerFists.isActiveAndEnabled)
        {
            playerInf.playerFists.Attack();
        }
    }

    void StopSwing()
    {
        this.GetComponentInParent<MeleeWeapon>().isSwinging = false;
    }

    void MeleeSwipe()
    {
        AudioManager.instance.Play("melee_swipe");
    }

    void TorsoRotations()
    {
        // All targets are built from the camera's yaw plus 90 degrees to match the sideways base.
        // frontLook adds a further 45 degrees and subFrontLook a further 95.
        Quaternion bodyRot = Quaternion.Euler(0, rotY, 0);
        Quaternion sideLook = bodyRot * Quaternion.Euler(0f, 0f + 90f, 0f);
        Quaternion frontLook = bodyRot * Quaternion.Euler(0f, 45f + 90f, 0f);
        Quaternion subFrontLook = bodyRot * Quaternion.Euler(0f, 95f + 90f, 0f);
        Vector3 torsoI = new Vector3(rotX, rotY, 0f);
        Vector3 torsoII = new Vector3(0f, rotY, 0f);
        Quaternion targetRot;
        Quaternion targetRotII;

        targetRot = Quaternion.Euler(torsoI) * Quaternion.Euler(0f, 90f, 0f);
        targetRotII = Quaternion.Euler(torsoII) * Quaternion.Euler(0f, 90f, 0f);

        if (Time.timeScale == 0) {
            RotRefresh();
            return;
        }

        if (Input.GetButton("Fire2"))
        {
            slerpLock = true;
        }

        // On releasing Fire2 the torso first moves 20 percent of the way toward the base, then
        // RotRefresh snaps both back.
        if (Input.GetButtonUp("Fire2"))
        {
            Torso.rotation = Quaternion.Slerp(Base.rotation, Torso.rotation, 0.8f); //Lazy hack to avoid weird rotations when aiming.
            slerpLock = false;
            RotRefresh();
        }

        // Slerp is called as (target, current, t), so t is the share of the current rotation kept
        // each frame. At 0.86 the base turns 14 percent of the remaining angle per frame, and
        // lower values follow faster.
        if (slerpLock)
        {
            // On foot the player root also turns to the camera yaw, and the torso follows camera
            // pitch as well.
            if (!playerInf.EnableHBoard)
            {
                Base.rotation = Quaternion.Slerp(sideLook, Base.rotation, 0.86f);
                Torso.rotation = Quaternion.Slerp(targetRot, Torso.rotation, 0.5f);
                playerInf.transform.rotation = bodyRot;
            }

            // On the hoverboard the torso follows camera pitch only while Fire2 is held, and
            // otherwise just the yaw. Nothing turns while spinning.
            if (playerInf.EnableHBoard)
            {
                if (!isSpinning)
                {
                    if (!playerInf.OnRail)
                    {
                        Base.rotation = Quaternion.Slerp(frontLook, Base.rotation, 0.9f);
                        if (Input.GetButton("Fire2"))
                        {
                            Torso.rotation = Quaternion.Slerp(targetRot, Torso.rotation, 0.5f);
                        }
                        else
                        {
                            Torso.rotation = Quaternion.Slerp(targetRotII, Torso.rotation, 0.76f);
                        }
                        playerInf.transform.rotation = bodyRot;
                    }
                    else
                    {
                        Base.rotation = Quaternion.Slerp(subFrontLook, Base.rotation, 0.86f);
                        if (Input.GetButton("Fire2"))
                        {
                            Torso.rotation = Quaternion.Slerp(targetRot, Torso.rotation, 0.5f);
                        }
                        else
                        {
                            Torso.rotation = Quaternion.Slerp(targetRotII, Torso.rotation, 0.86f);
                        }
                        playerInf.transform.rotation = bodyRot;
                    }
                }
            }
        }

        if (torsoFlag == 1)
        {
            Torso.localRotation = Quaternion.Slerp(Quaternion.Euler(torsoRotationSet), Torso.localRotation, 0.9f);
        }
    }

    void Animations()
    {
        if (SummonStoreManager.current.isEnabled) 
        {
            playerAnim.SetBool("isSummoning", true);
        } else
        {
            playerAnim.SetBool("isSummoning", false);
        }
        
        // isRunning is set from input here, but the check below clears it when speed is under 5,
        // the player is airborne or on the hoverboard, so that later check wins.
        if (playerInf.EnableHBoard == false)
        {
            if (vert != 0 || horiz != 0)
            playerAnim.SetBool("isRunning", true);
        }

        if (playerRB.velocity.magnitude < 5f || !playerInf.IsGrounded || playerInf.EnableHBoard == true)
        {
            playerAnim.SetBool("isRunning", false);
        }

        // Jump triggers when grounded, or on the hoverboard with jumps left and not ground
        // grinding.
        if ((Input.GetButtonDown("Jump") && playerInf.IsGrounded) || (Input.GetButtonDown("Jump") && playerInf.jumps < playerInf.maxJumps && playerInf.EnableHBoard && !playerHov.isGroundGrinding))
        {
            playerAnim.SetTrigger("jump");
        }

        if (!playerInf.OnRail)
        {
            if (playerRB.velocity.y < -20f)
            {
                playerAnim.SetBool("isFalling", true);
            }
            else
            {
                playerAnim.SetBool("isFalling", false);
            }
        }

        if (playerRB.velocity.magnitude < 8.5f || !playerInf.IsGrounded)
        {
            dustcloud.Stop();
        }
    }

    public void ShootAnim()
    {
        playerAnim.SetTrigger("shoot");
    }

    void PlayerTilt()
    {
        // Tilt is driven when moving faster than 2.5 or on the hoverboard, and applied only while
        // grounded.
        if (playerRB.velocity.magnitude > 2.5f || playerInf.EnableHBoard)
        {
            Tilt_z -= 15f;

            if (GameManager.instance.UsingJoyPad)
            {
                // The lean target is horizontal input times -13 on a joypad, times -25 on the
                // hoverboard with a focused camera, and times -10 otherwise. Full right input on
                // foot gives -10 degrees of roll.
                Tilt_z = (Input.GetAxis("Joy_LStick Horizontal") * -13f);
            }
            else if (camInf.isFocused && playerInf.EnableHBoard)
            {
                Tilt_z = (Input.GetAxis("Horizontal") * -25f);
            }
            else
            {
                Tilt_z = (Input.GetAxis("Horizontal") * -10f);
            }

            if (playerInf.IsGrounded)
            {
                Vector3 newRot = gameObject.transform.localEulerAngles;
                // Mathf.Lerp clamps t to 1, so the roll is set straight to Tilt_z with no
                // smoothing.
                newRot.z = Mathf.Lerp(newRot.z, Tilt_z, 2f);
                gameObject.transform.localEulerAngles = newRot;
            }
        }
    }

    public void AvatarAttackAnim()
    {
        // Stopping charAv's coroutines first lets PissedFace restart from the beginning.
        charAv.StopAllCoroutines();
        charAv.StartCoroutine("PissedFace");
    }

}
