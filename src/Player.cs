/*
 * Runs the player: it picks the character data, spawns the model, keeps stats in range, switches
 * between on-foot and hoverboard control, applies custom gravity and ground checks, and handles
 * damage, karma, notoriety and speed boosts. Start fills charInfSet from GameManager's unlocked
 * list, and SetCharacter pushes the chosen CharacterInfo into the movement, hoverboard, follower
 * and UI scripts. Each Update calls HoverboardSwitch and StatParams, while FixedUpdate adds
 * gravity and refreshes IsGrounded. Other scripts reach the player through the static current;
 * PlayerFollower sets OnRail and airTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and the last Player to wake overwrites it.
    /// </summary>
    public static Player current;

    [Header("Character Info")]
    public int currentCharacter;
    public CharacterInfo charInf;
    private CharacterInfo[] charInfSet;

    [Header("Player Info")]
    public PlayerMovement playerMov;
    public Rigidbody playerRB;
    public Transform driftMeter;
    public Transform fullDriftMeter;
    public Animator driftMeterAnim;
    private bool ignoreCtrl;

    [Header("Visuals / PlayerModel")]
    public PlayerVisual playerVis;
    public GameObject playerModel;
    public ParticleSystem dustcloud;
    public ParticleSystem MeleeWepCharged;
    public GameObject HoverboardWindSpark;
    private Animator playerAnim;
    private float GroundOffset;
    private float HoverOffset;

    [Header("Hoverboard Data")]
    public PlayerHoverBoard playerHov;
    public PlayerFollower playerFol;
    public bool EnableHBoard;
    public bool OnRail;
    [HideInInspector]public bool isDrifting;
    [HideInInspector]public bool isSpinning;
    public bool canSwitch = true;
    bool isSwitchBuffered;
    private GameObject HoverboardTrail;

    [Header("Player Weaponry")]
    public Weapon playerWep;
    public MeleeWeapon playerMeleeWep;
    public FistCombat playerFists;

    [Header("Player Gravity / Jumping")]
    public static float globalGravity = -16.81f;
    /// <summary>
    /// Grows by 15.5 per second while airborne and resets to 0 on the ground. Gravity turns it into
    /// extra downward pull, and RailDisconnect zeroes it.
    /// </summary>
    public float airTime;
    public bool IsGrounded;
    public bool ifJumpPressed;
    public int jumps;
    public int maxJumps;
    Vector3 gravity;

    [Header("Player Stats")]
    public int Health;
    public int maxHealth;
    public int Armor;
    public int maxArmor;
    public float currentKarma;
    public float maxKarma;
    public int Notoriety;
    public bool isInvincible;
    public bool isArmorShrinking;
    public bool isDead;
    [HideInInspector] public CameraFollowTELRILIN camInf;
    private CharacterUI charUI;

    public enum KnockbackTypes
    {
        None,
        Knockback,
        Stop,
    }

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        camInf = CameraFollowTELRILIN.current;
        charUI = CharacterUI.current;

        HoverboardWindSpark.SetActive(false);
        // Added at runtime so navmesh agents treat the player as an obstacle.
        gameObject.AddComponent<NavMeshObstacle>();
        // Index 0 of this array is the first unlocked character, so currentCharacter must stay
        // below the unlocked count.
        charInfSet = GameManager.instance.charPrefs.unlockedCharacters.ToArray();
        currentCharacter = GameManager.instance.selectedCharacter;
        SetCharacter();
    }

    void SetCharacter()
    {
        // Destroys the earlier model so that only one model stays under the player.
        if (playerModel != null)
        {
            Destroy(playerModel);
        }

        charInf = charInfSet[currentCharacter];

        // Set Player Stats
        maxHealth = charInf.MaxHealth;
        maxArmor = charInf.MaxArmor;
        charUI.charInf = charInf;
        playerMov.charInf = charInf;
        playerHov.charInf = charInf;
        playerFol.charInf = charInf;
        // Runs after playerMov.charInf is assigned, so SetParams reads the new character's values.
        playerMov.SetParams();
        Health = charInf.StartingHealth;
        // StatParams then caps Health at maxHealth every frame and drains any Armor above
        // maxArmor.
        Armor = charInf.StartingArmor;

        // Spawn New Character
        GameObject m_model = Instantiate(charInf.PlayerModel, transform.position, Quaternion.identity);
        m_model.transform.parent = gameObject.transform;
        m_model.transform.rotation = transform.rotation;
        playerModel = m_model;
        playerVis = playerModel.GetComponent<PlayerVisual>();
        playerAnim = playerModel.GetComponent<Animator>();
        playerHov.playerModel = playerModel.transform;

        // Init Hoverboard
        HoverboardTrail = playerVis.hoverTrail;
        HoverboardTrail.SetActive(false);
        HoverOffset = charInf.HoverOffset;
        GroundOffset = charInf.GroundOffset;
        // Example: a player at y 10 with GroundOffset 1.5 puts the model at y 8.5.
        Vector3 modelPos = new Vector3(transform.position.x, transform.position.y - GroundOffset, transform.position.z);
        playerVis.transform.position = modelPos;

        // Locate Current Charater Avatar
        SummonStoreManager.current.SummonShopInit();
    }

    void Update()
    {
        // A zero time scale means the game is paused, so nothing below runs, including the fall
        // reset.
        if (Time.timeScale == 0)
            return;

        // After DisableCtrl, the hoverboard toggle and the per-mode drag updates stop until
        // EnableCtrl.
        if (!ignoreCtrl)
            HoverboardSwitch();


        StatParams();
        isDrifting = playerHov.isDrifting;
        isSpinning = playerHov.isSpinning;
        // The offsets are read again from the asset every frame, so edits to the asset at runtime
        // take effect.
        HoverOffset = charInf.HoverOffset;
        GroundOffset = charInf.GroundOffset;

        //Hoverboard Trail
        var main = HoverboardTrail.GetComponent<ParticleSystem>().main;

        // While spinning, local particle space makes the trail turn with the board; otherwise
        // particles stay in world space and stream behind.
        if (isSpinning)
        {
            if (main.simulationSpace != ParticleSystemSimulationSpace.Local)
                main.simulationSpace = ParticleSystemSimulationSpace.Local;
        }

        if (!isSpinning)
        {
            if (main.simulationSpace != ParticleSystemSimulationSpace.World)
                main.simulationSpace = ParticleSystemSimulationSpace.World;
        }

        // Fall Reset
        if (transform.position.y < GameManager.instance.FallResetDistance)
        {
            GameManager.instance.ResetStage();
        }
    }

    public void EnableCtrl()
    {
        playerMov.enabled = true; 
        playerWep.enabled = true;

        // The melee component is turned back on only when the current weapon is a melee weapon;
        // otherwise it stays off after DisableCtrl.
        if (playerWep.weapons[playerWep.currentWeapon].weaponInf.isMeleeWeapon)
        {
            playerMeleeWep.enabled = true;
        }

        ignoreCtrl = false;
    }

    public void DisableCtrl()
    {

        // Turns the hoverboard off with the same steps as a manual toggle, but with no switch
        // buffer and no hop.
        if (EnableHBoard)
        {
            playerHov.ResetHov();
            playerAnim.SetTrigger("hoveroff");
            AudioManager.instance.Play("hovertoggle_off");
            HoverboardTrail.SetActive(false);
            HoverboardWindSpark.SetActive(false);
            camInf.isHoverboard = false;
            camInf.RefreshAngle();
            EnableHBoard = false;
        }

        playerVis.RotRefresh();
        playerHov.enabled = false;
        playerMov.enabled = false;
        playerWep.enabled = false;
        playerMeleeWep.enabled = false;
        ignoreCtrl = true;
    }

    void HoverboardSwitch()
    {
        // Toggle Checker
        if (EnableHBoard)
        {
            Vector3 modelPos = new Vector3(transform.position.x, transform.position.y - HoverOffset, transform.position.z);
            playerVis.transform.position = modelPos;

            playerRB.drag = charInfSet[currentCharacter].HoverDrag;
            playerRB.angularDrag = charInfSet[currentCharacter].HoverTurnDrag;
            playerMov.enabled = false;
            playerHov.enabled = true;

            // The isHovering bool makes the start trigger, sound and trail fire only on the first
            // frame after the board turns on.
            if (!playerAnim.GetBool("isHovering"))
            {
                HoverboardTrail.SetActive(true);
                camInf.isHoverboard = true;
                playerAnim.SetTrigger("hoverinit");
                AudioManager.instance.Play("hovertoggle_on");
                playerAnim.SetBool("isHovering", true);
            }
            // Wind sparks show only while the board is on the ground.
            HoverboardWindSpark.SetActive(IsGrounded);
        }
        else
        {
            Vector3 modelPos = new Vector3(transform.position.x, transform.position.y - GroundOffset, transform.position.z);
            playerVis.transform.position = modelPos;

            // Swap To On Foot
            playerRB.drag = charInfSet[currentCharacter].RunDrag;
            playerRB.angularDrag = charInfSet[currentCharacter].RunTurnDrag;
            playerMov.enabled = true ;
            playerHov.enabled = false;
            playerAnim.SetBool("isHovering", EnableHBoard);    
            HoverboardWindSpark.SetActive(false);
        }

        // Boolean for toggle


        canSwitch = !isSwitchBuffered && !isDrifting && 
            !isSpinning &&
            !playerHov.isGroundGrinding &&
            !(Input.GetButton("Crouch") && !IsGrounded);


        if (!canSwitch)
            return;

        // OnRail, set by PlayerFollower, also blocks the toggle while grinding.
        if (Input.GetButtonDown("Hoverboard Toggle")  && canSwitch && !OnRail) 
        {

            if (!EnableHBoard)
            {
                // An upward impulse pops the player onto the board. Board acceleration grows by
                // 7.5 times the current speed, so a speed of 10 adds 75.
                playerRB.AddForce(0, 7500, 0, ForceMode.Impulse);
                playerHov.accel += playerRB.velocity.magnitude * 7.5f;

                if (!IsGrounded)
                {
                    // In the air the board also gets a forward push, and holding Fire2 gives the
                    // model a random rotation.
                    playerRB.AddRelativeForce(0, 0, 7500, ForceMode.Acceleration);

                    if (Input.GetButton("Fire2"))
                        playerVis.RandomRot();
                }

                EnableHBoard = true;
                StartCoroutine("SwitchBuffer");
                canSwitch = false;
            }
            else
            {
                playerHov.accel = 0f;
                playerAnim.SetTrigger("hoveroff");
                AudioManager.instance.Play("hovertoggle_off");
                HoverboardTrail.SetActive(false);
                HoverboardWindSpark.SetActive(false);
                camInf.isHoverboard = false;
                camInf.RefreshAngle();
                EnableHBoard = false;
                StartCoroutine("SwitchBuffer");
                canSwitch = false;

                // Leaving the board on the ground gives the same upward hop.
                if (IsGrounded)
                {
                    playerRB.AddForce(0, 7500, 0, ForceMode.Impulse);
                }
            }
        }
    }

    /// <summary>
    /// Ignore all weapon firing and everything while this routine is active.
    /// usually for Switching to either Hoverboard on or off
    /// </summary>
    /// <returns>Stops weaponry for 0.5 seconds</returns>

    private IEnumerator SwitchBuffer()
    {
        // Keeps isSwitchBuffered set for 0.5 seconds, which holds canSwitch false, and sets the
        // weapon flag for the same span.
        playerWep.isWeaponActive = true;
        isSwitchBuffered = true;
        yield return new WaitForSeconds(0.5f);
        playerWep.isWeaponActive = false;
        isSwitchBuffered = false;
        canSwitch = true;
    }

    /// <summary>
    /// Slowly shrinks armor down to max armor held within charInfSet and provides some player status
    /// params on death.
    /// </summary>
    void StatParams()
    {
        // While dead, every frame pins the model at the on-foot offset, stops the melee charge
        // effect and disables controls; the clamps below are skipped.
        if (isDead)
        {
            Vector3 modelPos = new Vector3(transform.position.x, transform.position.y - GroundOffset, transform.position.z);
            playerVis.transform.position = modelPos;
            MeleeWepCharged.Stop();
            DisableCtrl();
            return;
        }

        if (Health > maxHealth)
        {
            Health = maxHealth;
        }

        // Armor above max drops one point, then ArmorShrink blocks the next drop for 1.85 seconds.
        // Example: 103 armor with max 100 drops at 0, 1.85 and 3.7 seconds and reaches 100.
        if (Armor > maxArmor && !isArmorShrinking)
        {
            Armor--;
            StartCoroutine("ArmorShrink", 1.85f);
        }

        // Setting isDead here makes DeathEvent fire only once.
        if (Health <= 0 && !isDead)
        {
            GameManager.instance.DeathEvent();
            isDead = true;
        }

        if (currentKarma > maxKarma)
        {
            currentKarma = maxKarma;
        }

        // Notoriety is kept within 0 to 50 every frame.
        if (Notoriety > 50)
        {
            Notoriety = 50;
        }

        if (Notoriety < 0)
        {
            Notoriety = 0;
        }

        ifJumpPressed = playerMov.ifJumpPressed;
        maxJumps = charInfSet[currentCharacter].MaxJumps;

        if (!IsGrounded)
        {
            // Example: after one second airborne, airTime is 15.5, and Gravity adds 77.5 of extra
            // downward acceleration.
            airTime += (15.5f * Time.deltaTime);
        }
        else
        {
            airTime = 0;
        }
    }

    /// <summary>
    /// Processes the Damage that the player recieves.
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="knockbackType"></param>
    
 
    public void RecieveDamage(int damage, KnockbackTypes knockbackType, bool piercesArmor)
    {
        // Hits are ignored while invincible or dead, and each hit that lands grants 1.5 seconds of
        // invincibility.
        if (!isInvincible && !isDead)
        {
            // Armor Absorbs damage when this is off...
            if (!piercesArmor)
            {
                // Armor soaks 66 percent of the hit, rounded and limited by the remaining armor.
                // Example: 30 damage against 15 armor gives 19.8, which rounds to 20 and is capped
                // at 15, so armor falls to 0 and health loses 15.
                int Absorb = Mathf.Min(System.Convert.ToInt32(damage * 0.66f), Armor);
                damage -= Absorb;
                Armor -= Absorb;
            }
            Health -= damage;
            
            if (!isInvincible)
            {
                CharAvatar.current.StopAllCoroutines();
                CharAvatar.current.StartCoroutine("HurtFace");
            }

            switch (knockbackType)
            {
                case KnockbackTypes.Knockback:
                    // Knockback passes the current x velocity as a sideways force and throws the
                    // player up and backwards in local space.
                    playerRB.AddRelativeForce(playerRB.velocity.x, 82000, -169600, ForceMode.Impulse);
                    break;
                case KnockbackTypes.Stop:

                    // Stop clears any drift boost and freezes the body.
                    if (playerHov.DriftBoost > 0)
                    {
                        playerHov.DriftBoost = 0; //Disable Drift on damage
                    }


                    playerRB.velocity = Vector3.zero; // Freezes player on contact
                    break;
            }

            AudioManager.instance.Play("playerHurt");
            // Picks a random hurt clip, so the asset's hurtSFX needs at least one entry.
            ObjectPool.PlaySound(charInfSet[currentCharacter].hurtSFX[Random.Range(0, charInfSet[currentCharacter].hurtSFX.Length)], 0.6f);
            // The Invincible coroutine makes the model blink for the same time and then clears the
            // flag.
            StartCoroutine("Invincible", 1.5f);
            isInvincible = true;
        }
    }

    IEnumerator ArmorShrink(float time)
    {
        isArmorShrinking = true;
        yield return new WaitForSeconds(time);
        isArmorShrinking = false;
    }


    IEnumerator Invincible(float time)
    {
        playerVis.StartCoroutine("Blink", time);
        yield return new WaitForSeconds(time);
        isInvincible = false;
    }

    /// <summary>
    /// Character gains karma in the time setting in karma bounder, configure to your own use
    /// </summary>
    /// <param name="karma"></param>

    public void GainKarma(float karma)
    {
        // Karma is added only while below max, so one gain can overshoot, and StatParams clamps it
        // back the next frame. The UI gets the amount either way.
        if (currentKarma < maxKarma)
        {
            currentKarma += karma;
        }
        charUI.UpdateKarmaSwirls(karma);
    }

    public void GainNotoriety(int notoriety)
    {
        // Adds only while Notoriety is under 60; StatParams then clamps it to 50.
        if (Notoriety < 60)
        {
            Notoriety += notoriety;
        }
    }

    /// <summary>
    /// Given a base boost power, this method will speed the player up by multiplying by
    /// the force power associated with the working object. (e.g. Boostpad, Abilities, Landing on the floor after
    /// going a very long distance etc *NOTE: Looping is disabled when player lands.
    /// </summary>
    /// <param name="BoostPower"></param>
    public void SpeedBoost(float BoostPower)
    {

        // Boosts above 10 set the camera counter to 70 and smaller ones to 65. The forward force
        // is BoostPower times 28.5, so 600 gives 17100.
        if (BoostPower > 10)
        {
            camInf.PerspCamCounter = 70;
        }
        else
        {
            camInf.PerspCamCounter = 65;
        }

        playerRB.AddRelativeForce(0, 0, BoostPower * 28.5f, ForceMode.Acceleration);
        AudioManager.instance.Play("speedboost");
        charUI.BoostVisual();
    }


    void FixedUpdate()
    {
        Gravity();
    }

    /// <summary>
    ///  Does what gravity does; Applies force downwards and prevents sliding on slopes effectively...
    /// </summary>
    void Gravity()
    {
        // Gravity is applied only while airborne and off a rail, and the pull grows with airTime.
        if (!OnRail && !IsGrounded)
        {
            //Gravity / jumping off ledge when in air
            playerRB.AddRelativeForce(0, -airTime * 5, 0, ForceMode.Acceleration);
            // This uses the gravity value computed in the previous physics step, because it is
            // recomputed below.
            playerRB.AddRelativeForce(gravity, ForceMode.Acceleration);
        }
        //Child Collider Extents fix the issue
        float playerHeight = GetComponent<Collider>().bounds.extents.y;
        bool groundedBuffer = IsGrounded;
        RaycastHit rch;
        // The ground check casts a sphere of radius 0.2 straight down, reaching 0.8 past the
        // collider's half height.
        IsGrounded = Physics.SphereCast(transform.position, 0.2f, Vector3.down, out rch, playerHeight + 0.8f);
        gravity = globalGravity * charInfSet[currentCharacter].GravityScale * Vector3.up;        

        // On the physics step where the player lands, the model turns to face the camera's yaw.
        if (!groundedBuffer && IsGrounded && playerMov)
        {     
            playerModel.transform.rotation = Quaternion.Euler(0, camInf.rotY, 0);     
        }
    }



    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Draws a red wire sphere of radius 5 at the player in the editor.
        Gizmos.DrawWireSphere(transform.position, 5);
    }
}
