/*
 * Drives a third-person orbit rig. Update reads mouse or joypad right-stick input into pitch and
 * yaw, and LateUpdate applies that rotation, or an automatic spin when loopAroundPlayer is set.
 * LateUpdate then moves the rig toward a follow object whose local offset depends on focus and
 * hoverboard state. Holding Fire2 enters focus mode, shows the reticle and narrows field of view
 * toward the current weapon's povZoom. On a hoverboard, camCounter rolls the camera about its view
 * axis while steering. The static current reference and the Player and CharacterUI singletons read
 * in Start tie it to the rest of the game.
 */
using UnityEngine;

public class CameraFollowTELRILIN : MonoBehaviour
{
    [Header("Camera Follow - References")]

    public GameObject CameraFollowObj;

    public Camera CameraObj;

    [Header("Player Info")]

    private Player playerInf;

    private PlayerVisual playerVis;

    private Weapon playerWep;

    private Rigidbody playerRB;

    [Header("UI")]

    private CharacterUI charUI;

    [Header("Camera Follow - Input Settings")]

    public float CameraMoveSpeed = 120f;

    public float clampAngle = 80f;

    public float inputSensitivity = 150f;

    public float normalDistance = 15.0f;

    public float focusDistance = 25.0f;

    public bool reticleEnabled = true;

    [Header("Camera - Focus Mode References")]

    public bool isFocused;

    public bool isFreecam;

    /// <summary>
    /// The collision component on CameraObj; CameraRotation writes focusDistance into its
    /// maxDistance every frame.
    /// </summary>
    CameraCollision camFocus;

    public GameObject UI_TargetReticle;

    Animator ReticleAnim;

    Renderer ReticleRend;

    Transform GunEnd;

    [Header("Camera Follow - Tracking")]

    public float rotY = 0.0f;

    public float rotX = 0.0f;

    private Quaternion localRotation;

    public static CameraFollowTELRILIN current;

    public bool loopAroundPlayer;

    /// <summary>
    /// Per-frame follow distance, which is CameraMoveSpeed scaled by frame time. Update computes it
    /// and CameraFollow uses it in LateUpdate.
    /// </summary>
    private float step;

    private float horiz;

    private float vert;

    private float mouseX;

    private float mouseY;

    private float JoyX;

    private float JoyY;

    private float finalInputX;

    private float finalInputZ;

    [Header("Camera Distances - UnFocused")]

    [Range(0.0f, 100.0f)]
    public float unfocusedDistanceX;

    [Range(0.0f, 100.0f)]
    public float unfocusedDistanceY;

    [Range(0.0f, 100.0f)]
    public float unfocusedDistanceZ;

    [Header("Camera Distances - Focused")]

    [Range(0.0f, 100.0f)]
    public float focusedDistanceX;
    [Range(0.0f, 100.0f)]
    public float focusedDistanceY;
    [Range(0.0f, 100.0f)]
    public float focusedDistanceZ;

    [Header("Hoverboard Camera Attributes")]

    public float PerspCamCounter = 60;
    /// <summary>
    /// Roll angle in degrees, applied to CameraObj's local z rotation each Update. HoverBoardCam
    /// eases it and RefreshAngle zeroes it.
    /// </summary>
    public float camCounter;

    public bool isHoverboard;
    public bool isDrifting;


    [Header("Dialog Settings")]
    public bool isDialog;

    /// <summary>
    /// Seeding rotX and rotY from the rig's starting rotation keeps the first frame from snapping
    /// to zero pitch and yaw.
    /// </summary>
    void Awake()
    {
        current = this;

        // CameraObj must carry a CameraCollision, because CameraRotation writes to it every frame.
        camFocus = CameraObj.GetComponent<CameraCollision>();


        // Wevere hiding your cursor :)

        Cursor.lockState = CursorLockMode.Locked;

        Cursor.visible = false;

        // the following is for a quick fix for rotations not being accurate.

        Vector3 rot = transform.localRotation.eulerAngles;

        rotY = rot.y;
        rotX = rot.x;
        
    }

    /// <summary>
    /// The singletons are read here rather than in Awake; CharacterUI sets its current in Awake, so
    /// it is available by Start.
    /// </summary>
    void Start()
    {

        playerInf = Player.current;

        playerRB = playerInf.playerRB;

        playerVis = playerInf.playerVis;

        playerWep = playerInf.playerWep;

        charUI = CharacterUI.current;


        // For focus camera

        if (UI_TargetReticle)
        {
            ReticleAnim = UI_TargetReticle.GetComponent<Animator>();

            ReticleRend = UI_TargetReticle.GetComponent<Renderer>();

        }

    }

    void Update()
    {
        // While paused (timeScale 0), focus is dropped and no input or roll is read, but
        // LateUpdate still runs.
        if (Time.timeScale == 0)
        {
            isFocused = false;

            return;
        }

        if (isHoverboard)
        {

           HoverBoardCam();
        }

        // Rotation is built from last frame's rotX and rotY before this frame's input is added, so
        // the applied orientation trails input by one frame.
        localRotation = Quaternion.Euler(rotX, rotY, 0);
        CameraObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, camCounter));



        step = CameraMoveSpeed * Time.deltaTime;

        if (loopAroundPlayer == false)
        {

            FocusMode();

            if (GameManager.instance.UsingJoyPad == false)
            {
                horiz = Input.GetAxis("Horizontal");

                vert = Input.GetAxis("Vertical");

                mouseX = Input.GetAxisRaw("Mouse X");

                mouseY = Input.GetAxisRaw("Mouse Y");

                finalInputX = mouseX;

                finalInputZ = mouseY;

                // Vertical motion drives pitch and horizontal drives yaw. For example, Mouse Y 0.1
                // at sensitivity 150 and 0.016 s adds 0.24 degrees.
                rotX += finalInputZ * inputSensitivity * Time.deltaTime;

                rotY += finalInputX * inputSensitivity * Time.deltaTime;

                // Only pitch is clamped, to ±clampAngle; yaw is left unbounded.
                rotX = Mathf.Clamp(rotX, -clampAngle, clampAngle);

                
            }

           if(GameManager.instance.UsingJoyPad == true)
            {
                horiz = Input.GetAxis("Joy_LStick Horizontal");

                vert = Input.GetAxis("Joy_LStick Vertical");

                JoyX = Input.GetAxis("Joy_RStick Horizontal");

                JoyY = Input.GetAxis("Joy_RStick Vertical");

                finalInputX = JoyX;

                finalInputZ = JoyY;

                rotX += finalInputZ * inputSensitivity * Time.deltaTime;

                rotY += finalInputX * inputSensitivity * Time.deltaTime;

                rotX = Mathf.Clamp(rotX, -clampAngle, clampAngle);

            }
        }

    }

    void LateUpdate()
    {

        if (loopAroundPlayer == false)
        {
            CameraRotation();
        }

        if (loopAroundPlayer == true)
        {
            CameraLoop();
        }

        CameraFollow();
    }

    void CameraLoop()
    {

       
            UI_TargetReticle.SetActive(false);

            isFreecam = false;

            isFocused = false;

            transform.localRotation = localRotation;

            // Pitch is pinned to 3 degrees while yaw advances 0.2 degrees per frame while alive
            // and 1.0 when dead. The step is per frame, not per second, so spin speed follows
            // frame rate.
            rotX = 3;

            if (playerInf.isDead == false)
            {
                rotY += 0.2f;
            }

            if (playerInf.isDead == true)
            {
                rotY += 1.0f;
            }
    }

    /// <summary>
    /// During dialog the rotation is skipped, so the view holds still. The freecam indicator and
    /// focus distance are still set every frame.
    /// </summary>
    void CameraRotation()
    {
        if (isDialog == false)
        {
             transform.localRotation = localRotation;
        }

       

        charUI.FreeCamDisplay(true);

        camFocus.maxDistance = focusDistance;

    }

    void CameraFollow()

    {
        Transform target = CameraFollowObj.transform;

        // Moves at most step units per frame, comparing the rig's local position with the follow
        // object's world position.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, target.position, step);

        // The offset is chosen in priority order: focused freecam first, then hoverboard (the
        // unfocused offset raised 3 units), then the plain unfocused offset.
        if (isFreecam && isFocused)
        {
            var newCameraPos = new Vector3(focusedDistanceX, focusedDistanceY, focusedDistanceZ);

            CameraFollowObj.transform.localPosition = newCameraPos;

        }

        else if (isHoverboard == true)
        {
            var newCameraPos = new Vector3(unfocusedDistanceX, unfocusedDistanceY + 3.0f, unfocusedDistanceZ);

            CameraFollowObj.transform.localPosition = newCameraPos;


        }

        else
        {
            var newCameraPos = new Vector3(unfocusedDistanceX, unfocusedDistanceY, unfocusedDistanceZ);

            CameraFollowObj.transform.localPosition = newCameraPos;
        }



        if (playerInf.isDead)
        {
            CameraObj.fieldOfView = 60;
        }

        else
        {
            // FOV takes the counter before it is updated, so changes show a frame later. Each
            // frame closes 10% of the gap: holding Fire2 with povZoom 30, starting from 60, gives
            // 57 and then 54.3. Releasing eases back toward 60.
            CameraObj.fieldOfView = PerspCamCounter;

            var povZoom = playerWep.weapons[playerWep.currentWeapon].weaponInf.povZoom;

            if (Input.GetButton("Fire2") && playerWep.weapons[playerWep.currentWeapon].weaponInf.povZoom > 0)
            {

                if (CameraObj.fieldOfView > povZoom)
                {
                    PerspCamCounter += ((playerWep.weapons[playerWep.currentWeapon].weaponInf.povZoom - PerspCamCounter)) * 0.1f;
                }

                if (CameraObj.fieldOfView < (0))
                {
                    PerspCamCounter -= (PerspCamCounter) * 0.1f;

                }

            }

            else
            {
                PerspCamCounter += ((60 - PerspCamCounter)) * 0.1f;
            }

        }

    }



    /// <summary>
    /// Outside dialog, pressing Fire2 plays the on sound, and holding it sets focus and shows the
    /// reticle. Releasing Fire2, or being in dialog, clears focus with the off sound.
    /// </summary>
    void FocusMode()

    {

        if(isDialog == false)
        {
            if (Input.GetButtonDown("Fire2"))
            {
                AudioManager.instance.Play("focus_on");
            }

            if(Input.GetButton("Fire2"))
            {
                isFocused = true;

                UI_TargetReticle.SetActive(true);
            }
        }

        


        // Because && binds tighter than ||, this reads as three alternatives: Fire2 released while
        // focused, dialog while focused, or dialog while in freecam.
        if ( Input.GetButtonUp("Fire2") && isFocused || isDialog == true && isFocused || isDialog == true && isFreecam == true)
        {
            AudioManager.instance.Play("focus_off");

            isFocused = false;
        }


        // To turn on reticle

        if (isFocused == true)

        {

            // For focus camera

            if (reticleEnabled == true)
            {
                ReticleRend.enabled = true;
            }

            // Start fetches ReticleAnim and ReticleRend only when UI_TargetReticle is assigned,
            // and this block needs both.
            ReticleAnim.SetBool("enabled", true);

        }

        else

        {

            // For focus camera

            if (reticleEnabled == true)
            {
                ReticleRend.enabled = false;
            }

            ReticleAnim.SetBool("enabled", false);

        }
    }

    /// <summary>
    /// The camera rolls only while steering above speed 5.5. Drifting targets ±20 degrees at 0.2
    /// per frame. Normal turns target ±6.5, moving 0.5 per frame until the roll exceeds 6.5, then
    /// 0.2. Slow steering holds the roll, and with no steering it decays 20% per frame, e.g. 10 to
    /// 8.
    /// </summary>
    void HoverBoardCam()
    {
        if (horiz != 0)
        {
            if (playerRB.velocity.magnitude > 5.5f)
            {
                var driftRoll = 20f;
                var turnRoll = 6.5f;

                if (isDrifting)
                {
                    camCounter += Mathf.Clamp(((Mathf.Sign(horiz) * driftRoll) - camCounter) , -0.2f, 0.2f);
                    
                }
                else if(Mathf.Abs(camCounter) > Mathf.Abs(turnRoll))
                {
                    camCounter += Mathf.Clamp(((Mathf.Sign(horiz) * turnRoll) - camCounter), -0.2f, 0.2f);
                }
                else
                {
                    camCounter += Mathf.Clamp(((Mathf.Sign(horiz) * turnRoll) - camCounter), -0.5f, 0.5f);
                }


                
            }
        }
        else
        {
            camCounter += -(camCounter) * 0.2f;
        }

    }

    public void RefreshAngle()
    {
        camCounter = 0;
    }

}
