/*
 * Moves the player along a PathCreator rail while grinding. OnTriggerEnter locks onto a rail when
 * the hoverboard is on. Update places the object at a growing distance along the path and changes
 * speed from vertical input. RailDisconnect releases the rail on Jump, on death or at an end
 * marker. FixedUpdate records body speed, which becomes the starting grind speed, and applies the
 * one-time lift after a disconnect; Player's OnRail mirrors whether a path is set.
 */
using PathCreation;
using UnityEngine;

public class PlayerFollower : MonoBehaviour
{
    [Header("Player Info")]
    private Player playerInf;
    [HideInInspector ]public CharacterInfo charInf;
    private PlayerHoverBoard playerHov;
    private Rigidbody playerRB;
    public PlayerVisual playerVis;
    public Animator playerAnim;

    [Header("Path Follower Info")]
    public EndOfPathInstruction endOfPathInstruction;
    public float speed = 55f;
    public PathCreator SetPath;
    public GameObject GrindEffectObj;
    public bool rbAccelActive;
    public float distanceTravelled;
    public float playerVel;
    private ParticleSystem GrindEffect;
    private bool isDisconnecting;
    private CameraFollowTELRILIN camInf;

    void Start()
    {
        playerInf = Player.current;
        playerHov = playerInf.playerHov;
        playerRB = playerInf.playerRB;
        camInf = CameraFollowTELRILIN.current;
        // Swaps the prefab reference for a spawned instance parented here, so the grind particles
        // move with the player.
        GrindEffectObj = Instantiate(GrindEffectObj, transform.position, Quaternion.identity);
        GrindEffectObj.transform.parent = gameObject.transform;
        GrindEffect = GrindEffectObj.GetComponent<ParticleSystem>();
    }

    void Update()
    {
        float accel = Input.GetAxis("Vertical");

        // Death releases the rail without the end-of-rail boost.
        if (playerInf.isDead && SetPath != null)
        {
            RailDisconnect(false);
            SetPath = null;
        }

        if (SetPath != null)
        {
            playerInf.OnRail = true;

            if (Time.timeScale > 0)
            {
                // Path Follower
                transform.position = SetPath.path.GetPointAtDistance(distanceTravelled, endOfPathInstruction);
                distanceTravelled += speed * Time.deltaTime;
            }

            // Each frame, forward input adds AccelerationRate while speed is below 250; otherwise
            // speed decays by 1.5 down to about 15, and back input takes off another 1. Example:
            // holding back at speed 100 loses 2.5 per frame.
            if (accel > 0 && speed < 250)
            {
                speed = speed + charInf.AccelerationRate;
            }
            else
            {
                if (speed > 15)
                {
                    speed -= 1.5f;
                }
            }

            if (accel < 0 && speed > 15)
            {
                speed -= 1;
            }

            // Above 200, the LazerSprint trick is reported every frame.
            if (speed > 200)
            {
                ScoreManager.current.FormTrick("LazerSprint", 2, 0.08f);
            }

            //Disconnect Rail
            if (Input.GetButtonDown("Jump"))
                {
                RailDisconnect(false);
            }
        }
        else
        {
            playerInf.OnRail = false;
            distanceTravelled = 0;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (playerInf.EnableHBoard)
        {
            // A rail locks only when no rail is set, so touching an overlapping rail does not
            // restart the grind.
            if (other.CompareTag("grindRail") && SetPath == null) 
            {
                ScoreManager.current.FormTrick("RailLock", 10, 0);
                SetPath = other.GetComponentInChildren<PathCreator>();
                HoverGrinder RailInfo = other.GetComponent<HoverGrinder>();
                endOfPathInstruction = RailInfo.endOfPathInstruction;

                if (!playerHov.isSpinning)
                {
                    playerVis.RandomRot();
                    playerVis.slerpLock = true;
                }
                else
                    playerVis.RotRefresh();

                playerAnim.SetBool("isGrinding", true);
                AudioManager.instance.Play("hovergrind_init");
                AudioManager.instance.Play("hovergrind_loop");
                // Grind speed starts at the body speed measured in the last physics step.
                speed = playerVel;
                GrindEffect.Play();
            }

            if (other.CompareTag("grindRail_end") && SetPath != null)
            {
                RailDisconnect(true);
            }
        }
    }

    void RailDisconnect(bool isRailEnd)
    {
        ScoreManager.current.FormTrick("EndTie", 10, 0);
        SetPath = null;
        // Sets the hoverboard acceleration to 450 and resets airTime so the growing gravity pull
        // starts fresh.
        playerHov.accel = 450;
        playerInf.airTime = 0;

        if (!isDisconnecting)
            isDisconnecting = true;

        // At a rail end, extra lift and forward force are added, plus SpeedBoost(600), which sets
        // the camera counter to 70 and adds 17100 of forward acceleration.
        if (isRailEnd)
        {
            playerRB.AddRelativeForce(0, 12000.5f, 18000, ForceMode.Acceleration);
            playerInf.SpeedBoost(600);
        }

        if (!playerHov.isSpinning)
        {
            playerVis.RandomRot();
            playerVis.slerpLock = true;
        }
        else
            playerVis.RotRefresh();

        playerAnim.SetBool("isGrinding", false);
        AudioManager.instance.Stop("hovergrind_loop");
        AudioManager.instance.Play("hovergrind_disconnect");
        GrindEffect.Stop();
    }

    void FixedUpdate()
    {
        playerVel = playerRB.velocity.magnitude;

        // The disconnect lift is applied once in the next physics step, then speed is zeroed so
        // the next rail starts from playerVel.
        if (isDisconnecting)
        {
            playerRB.AddRelativeForce(0, 12000.5f, 0, ForceMode.Acceleration);
            playerAnim.SetBool("isGrinding", false);
            isDisconnecting = false;
            speed = 0;
        }
    }
}
