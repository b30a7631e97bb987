/*
 * Runs one damageable world object, from NPCs to destructibles, using settings from a shared
 * TargetInfo asset. Awake adds the audio source and, when configured, a NavMesh obstacle, shake
 * and blood particles. Start copies the asset's stats into fields on this object, so damage
 * changes the object and not the asset. Weapons call RecieveDamage and the force methods, and once
 * Health reaches zero Update calls TargetDeath every frame, where deathInit limits scoring, sounds
 * and destruction to the first call. FixedUpdate adds extra gravity while the object is off the
 * ground.
 */
using UnityEngine;
using UnityEngine.AI;

public class Target : MonoBehaviour
{
    [Header("Target Information")]
    public TargetInfo targetInf;
    public Collider targetCollider;
    public Rigidbody targetRB;
    public NavMeshAgent targetAgent;
    PathFollower pathFollower;
    [Header("Player Refrences")]
    Player playerInf;
    Transform playerTarget;
    Weapon playerWep;
    CharacterUI charUI;
    [Header("Gravity/Physics")]
    public static float globalGravity = -23.81f;
    public bool IsGrounded;

    [Header("Target Effects")]
    public GameObject TargetModel;
    public Animator targetAnim;
    public Billboard targetBill_B;
    public RotateObject targetSpin;
    public Vector3 ModelAdjust;
    ObjectShake targetShake;
    ParticleSystem blood;

    [Header("Audio")]
    AudioSource aSrc;
    float nextSound;
    bool canSound;
    [HideInInspector]
    public bool deathInit = true;

    [Header("Combat Information - Modify for Debugging")]
    public int Health;
    public int Damage;
    public float hurtExperience;
    public float deathExperience;
    public bool isHurt;
    public float Karma;
    public int Notoriety;

    private void Awake()
    {
        pathFollower = GetComponent<PathFollower>();
        if (targetInf.applyNavMeshObstacle)
            gameObject.AddComponent<NavMeshObstacle>();
        aSrc = gameObject.AddComponent<AudioSource>();
        aSrc.spatialBlend = .4f;
        aSrc.minDistance = 55;
        aSrc.maxDistance = 600;
        if (!targetCollider)
        {
            targetCollider = GetComponent<Collider>();
        }
        // Shake is added only when configured, and HurtFX and TargetDeath skip shaking when it is
        // absent.
        if (targetInf.shakeIntensity > 0f)
        {
            targetShake = gameObject.AddComponent<ObjectShake>();
            targetShake.shake_decay = 0.008f;
            targetShake.shake_intensity = targetInf.shakeIntensity;
        }

        if (targetInf.bloodSprite)
        {
            BloodParticleInit();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Player.current and CharacterUI.current must be set before this runs.
        playerInf = Player.current;
        playerTarget = playerInf.transform;
        charUI = CharacterUI.current;
        playerWep = playerInf.playerWep;
        Health = targetInf.Health;
        hurtExperience = targetInf.onHurtExperience;
        deathExperience = targetInf.onDeathExperience;
        Karma = targetInf.Karma;
        Notoriety = targetInf.Notoriety;
        Damage = targetInf.damage;
    }

    void BloodParticleInit()
    {
        blood = gameObject.AddComponent<ParticleSystem>();
        // The system is stopped first because a particle system's duration cannot be changed while
        // it plays. It stays stopped until HurtFX or TargetDeath plays it.
        blood.Stop();
        var main = blood.main;
        main.playOnAwake = false;
        main.loop = false;
        main.duration =targetInf.bloodDuration;
        main.startSpeed = targetInf.bloodStartSpeed;
        main.gravityModifier =targetInf.bloodGravity;
        main.simulationSpeed = targetInf.bloodSimulationSpeed;
        main.startSize = targetInf.bloodSpriteSize;
        var shape = blood.shape;
        shape.shapeType = ParticleSystemShapeType.Sphere;
        shape.scale = new Vector3(targetInf.bloodRadiusScale, targetInf.bloodRadiusScale, targetInf.bloodRadiusScale);
        var emission = blood.emission;
        emission.rateOverTime = targetInf.bloodEmissionRate;
        var rotationOverLifetime = blood.rotationOverLifetime;
        rotationOverLifetime.enabled = true;
        rotationOverLifetime.x = 55;
        rotationOverLifetime.y = 55;
        rotationOverLifetime.z = 55;
        var sizeOverLifetime = blood.sizeOverLifetime;
        sizeOverLifetime.enabled = true;
        sizeOverLifetime.separateAxes = true;
        main.simulationSpace = ParticleSystemSimulationSpace.World;
        // This is the renderer Unity added alongside the ParticleSystem, so the blood sprite
        // material is set on it directly.
        gameObject.GetComponent<ParticleSystemRenderer>().material = targetInf.bloodSprite;
    }
    // Update is called once per frame
    void Update()
    {
        // Recomputed each frame so HurtFX can limit how often hurt sounds play.
        if (Time.time > nextSound) canSound = true;
        else canSound = false;
        // Death does not stop here: TargetDeath keeps running every frame until the delayed
        // Destroy removes the object.
        if (Health <= 0){
            TargetDeath();
        }
    }
    private void FixedUpdate()
    {
        if(targetInf.hasGravity && targetRB)
        Gravity();
    }
    void Gravity()
    {
        // The ray length is the collider's half-height plus 0.05. That is enough to reach ground
        // just under a collider centred on the object's position.
        float extraHeight = targetCollider.bounds.extents.y;
        IsGrounded = Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, extraHeight + 0.05f);
        // With the default GravityScale of 15 this is -23.81 × 15 = -357.15 units per second
        // squared. It is applied as acceleration, so mass does not matter.
        Vector3 GravityVector = globalGravity * targetInf.GravityScale * Vector3.up;
        if (!IsGrounded)
        {
            targetRB.AddForce(GravityVector, ForceMode.Acceleration);
        }
    }
    void SpinSlowDown()
    {
        // Each call moves a spin axis one unit toward zero, so a rotX of 3 becomes 2, then 1, then
        // 0. The Abs check matters because Mathf.Sign returns 1 for zero.
        if (Mathf.Abs(targetSpin.rotX) > 0)
            targetSpin.rotX += Mathf.Sign(-targetSpin.rotX);
        if(Mathf.Abs(targetSpin.rotY) > 0)
            targetSpin.rotY += Mathf.Sign(-targetSpin.rotY);
        if(Mathf.Abs(targetSpin.rotZ) > 0)
            targetSpin.rotZ += Mathf.Sign(-targetSpin.rotZ);
    }
    private void OnCollisionStay(Collision collision)
    {
        // This runs on every physics step of contact, so a hazard calls DmgPlayer repeatedly while
        // touching.
        if (collision.gameObject.CompareTag("Player") && targetInf.isHazard)
        {
            DmgPlayer();
        }
    }
    private void OnTriggerStay(Collider collision)
    {
        if (collision.gameObject.CompareTag("Player") && targetInf.isHazard)
        {
            DmgPlayer();
        }
        // Overlapping any trigger while spinning slows the spin by one step per physics step.
        if (targetSpin)
        {
            if (new Vector3(targetSpin.rotX, targetSpin.rotY, targetSpin.rotZ) != Vector3.zero)
            {
                SpinSlowDown();
            }
        }
    }
    public void DmgPlayer()
    {
        playerInf.RecieveDamage(targetInf.damage,targetInf.knockbackFlag,targetInf.piercesArmor);
    }
    public void RecieveDamage(int dmg,bool isPlayerDamage)
    {
        if (isPlayerDamage)
        {
            // The first player hit before a session starts triggers the game start effect.
            if (!GameManager.instance.gameSessionStarted)
                charUI.GameStartEffect();
            if (targetInf.FacePlayerOnHurt)
            {
                // The player position is flattened to the model's height so the model turns only
                // around its vertical axis. ModelAdjust then corrects the model's own facing.
                Vector3 v1 = playerTarget.position;
                v1.y = TargetModel.transform.position.y;
                TargetModel.transform.LookAt(v1);
                TargetModel.transform.rotation *= Quaternion.Euler(ModelAdjust);
            }
            charUI.TargetNameDisplay(targetInf.TargetName);
        }
        // Effects run even when Health is already zero. The subtraction can go below zero: Health
        // 3 and dmg 5 leave -2, which Update still treats as dead.
        HurtFX(dmg);
        isHurt = true;
        if (Health > 0)
            Health -= dmg;
    }
    void HurtFX(float dmgIntensity)
    {
        if (targetAnim)
            targetAnim.SetTrigger("isHurt");
        if (targetInf.bloodSprite)
            GetComponent<ParticleSystem>().Play();
        if (targetShake)
        {
            // Shake scales with damage: the default 0.05 intensity and 5 damage give 0.05 × 5 ×
            // 0.099 = 0.02475.
            float i = targetInf.shakeIntensity * dmgIntensity * 0.099f;
            targetShake.Shake(0f, i);
        }
        if (targetInf.HurtSound.Length > 0)
        {
            if (canSound)
            {
                // Pushing nextSound 0.1 seconds ahead makes canSound false for the next frames.
                // Rapid hits therefore play about one randomly picked hurt clip per 0.1 seconds.
                nextSound = Time.time + 0.1f;
                aSrc.PlayOneShot(targetInf.HurtSound[Random.Range(0, targetInf.HurtSound.Length)], 0.18f);
            }
        }
    }
    public void RecieveForce(float force)
    {
        if (targetInf.recievesForce && targetRB!=null)
        {
            // The direction runs from the target toward the player on the horizontal plane, so a
            // positive force pushes the target toward the player.
            Vector3 direc = playerTarget.position - transform.position;
            direc.y = 0;
            // Leaving kinematic mode lets the impulse move the body. Clearing the path stops
            // PathFollower from resetting the position each frame.
            targetRB.isKinematic = false;
            targetRB.AddForce(direc.normalized * force, ForceMode.Impulse);
            if (pathFollower)
                pathFollower.pathCreator = null;
        }
    }
    public void RecieveUpwardsForce(float force)
    {
        if (targetInf.recievesForce && targetRB != null)
        {
            // Turning off the NavMeshAgent leaves the launch to the Rigidbody.
            if (targetAgent)
                targetAgent.enabled = false;
            if (targetSpin)
            {
                // Billboarded sprites lose the billboard and get a Z spin from -60 to 59. Other
                // models spin on every axis from -33 to 62, because integer Random.Range excludes
                // the maximum.
                if (targetBill_B)
                {
                    targetBill_B.enabled = false;
                    targetSpin.rotZ = Random.Range(-60, 60);
                }
                else
                {
                    targetSpin.rotX = Random.Range(-33, 63);
                    targetSpin.rotY = Random.Range(-33, 63);
                    targetSpin.rotZ = Random.Range(-33, 63);
                }
            }
            // Only when gravity is enabled, the vertical velocity is replaced by 1.5 times the
            // force, so WickWeapon's 100 gives 150.
            if(targetInf.hasGravity)
                targetRB.velocity = new Vector3(targetRB.velocity.x, force*1.5f, targetRB.velocity.z);
        }
    }
    public void TargetDeath()
    {
        
        //Check if destructible
        if (targetInf.SinkOnDeath)
        {
            // The object sinks 15.5 to 35.5 units per second, scaled by frame time, on every frame
            // this runs.
            transform.position = new Vector3(transform.position.x, transform.position.y - Random.Range(15.5f, 35.5f) * Time.deltaTime, transform.position.z);
            if (targetInf.bloodSprite)
                blood.Play();
            if (targetShake)
                targetShake.Shake(0f, targetInf.deathIntensity);
            if (deathInit)
            {
                // The dust cloud is placed at height zero beneath the target rather than at its
                // current height.
                Vector3 v = new Vector3(transform.position.x, 0, transform.position.z);
                ObjectPool.Spawn("particle_destructibleClouds", v, Quaternion.Euler(90, 0, 0));
            }
        }
        if (targetInf.DeathExplosion && deathInit)
        {
            // The pooled explosion is looked up by the prefab's name. With no deathMaterial it
            // takes this object's own Renderer material.
            ParticleSystemRenderer pRend = ObjectPool.Spawn(targetInf.DeathExplosion.name, transform.position, Quaternion.identity).GetComponent<ParticleSystemRenderer>();
            if (targetInf.deathMaterial)
                pRend.material = targetInf.deathMaterial;
            else
                pRend.material = gameObject.GetComponent<Renderer>().material;
        }
        // This block runs only on the first death frame, because deathInit is cleared at the end
        // of every call.
        if (deathInit)
        {
            ScoreManager.current.FormChain();
            if (targetInf.disableColliderOnDeath)
            {
                if (targetCollider)
                    targetCollider.enabled = false;
                else
                    GetComponentInParent<Collider>().enabled = false;
            }
            if (targetAgent)
                targetAgent.enabled = false;
            
             if (targetInf.DeathSound)
                {
                    // The death sound plays from a separate object so it outlives this target, and
                    // that object is removed after 3.5 seconds.
                    GameObject dObj = Instantiate(Resources.Load("resource_audio/AudioObj") as GameObject, transform.position, Quaternion.identity);
                    dObj.GetComponent<AudioSource>().PlayOneShot(targetInf.DeathSound, 0.45f);
                    Destroy(dObj, 3.5f);
                }
                //Karma
                if (playerInf.currentKarma < playerInf.maxKarma)
                {
                    // Karma grows by the target's Karma plus 5, so 0.5 gives 5.5, but only while
                    // the player is below the maximum.
                    playerInf.GainKarma(Karma + 5);
                }
            //Destroy
            Destroy(gameObject, targetInf.DestroyDelay);
        }
        deathInit = false;
    }
    public void RemoveObj()
    {
        Destroy(gameObject);
    }
}
