/*
 * Holds the player's weapon slots and runs firing, heat and experience for the current one. Each
 * frame Update fires through ShootParams and Shoot, levels the weapon in WeaponExp and cools
 * weapons in WeaponHeat. Hits from RayShoot or MeleeWeapon.Attack queue experience with GainExp,
 * and AddExp moves it in one point at a time. Per-slot level, experience, heat and overheat live
 * in WeaponSpecs, and WeaponSwitch loads the incoming slot's heat into currentEnergy. Projectile
 * shots are flagged in Update and spawned in FixedUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runtime state of one weapon slot beside its shared WeaponType stats. As a class it is held by
/// reference, so a slot added from a pickup is the same object that a WeaponPos registered its
/// GameObject on.
/// </summary>
[System.Serializable]
public class WeaponSpecs {

    public WeaponType weaponInf;
    public GameObject weaponObject;
    public Material weaponMaterial;
    public Transform GunEnd;
    /// <summary>
    /// WeaponExp refills Shoot and Projectile every frame from the WeaponType for the current
    /// level.
    /// </summary>
    [HideInInspector]
    public AudioClip Shoot;
    [HideInInspector]
    public GameObject Projectile;
    /// <summary>
    /// One flash per level, indexed by WeaponLvl - 1.
    /// </summary>
    public ParticleSystem[] muzzleFlashes = new ParticleSystem[3];

    /// <summary>
    /// Every per-level array in WeaponType is indexed with this value minus one.
    /// </summary>
    [Range(1, 3)]
    public int WeaponLvl = 1;
    public float WeaponExp;
    /// <summary>
    /// Stored heat of this slot. It cools every frame while the slot is benched and is loaded into
    /// currentEnergy on a switch.
    /// </summary>
    public float energy;
    public bool isOverheating;
}

public class Weapon : MonoBehaviour
{
    [Header("Weapon Inventory")]
    public List<WeaponSpecs> weapons;
    /// <summary>
    /// Index into weapons; Update treats slot 0 as the fists.
    /// </summary>
    public int currentWeapon;
    Transform gunEnd;

    MeleeWeapon MeleeToggle;
    WeaponInventory wepInv;
    [Header("Weapon Info")]
    public bool isWeaponActive;
    private float FireRate;                  // Rate of fire
    /// <summary>
    /// Time at which the fire cooldown ends; ShootParams keeps isWeaponActive true until then.
    /// </summary>
    private float nextFire;
    /// <summary>
    /// Shoot sets this during Update and FixedUpdate consumes it, so the projectile spawns on the
    /// physics step.
    /// </summary>
    bool shootProj;

    bool isOverheating;

    /// <summary>
    /// Heat of the current weapon; WeaponHeat copies it back into the slot every frame.
    /// </summary>
    float currentEnergy;
    float maxEnergy;

    /// <summary>
    /// ShootParams skips firing while this is true; SwitchBuffer holds it for 0.1 s.
    /// </summary>
    public bool switchBuffer;

    /// <summary>
    /// Experience waiting for AddExp to move it into the current weapon.
    /// </summary>
    float expShareHolder;
    bool addingExp;

    [Header("Player Info")]
    public PlayerVisual playerVis; 
    Player playerInf;
    Rigidbody playerRB;

    [Header("Audio")]
    public AudioSource WeaponSounds;

    [Header("Particles/Effects")]
    public LineRenderer lineRend;
    public Color lineRendColor;
    public ParticleSystem overheatEffect;
    public GameObject weaponHitEffect;
    /// <summary>
    /// Beam width. A shot sets it to the cast width and Update fades it by 0.1 per frame.
    /// </summary>
    float lineRendWidth;
    public ParticleSystem muzzleflash;

    [Header("UI")]
    public Image cooldownDisp;
    public ObjectShake camShake;
    public int currentWeaponLvl;

    public Animator overheatUIAnim;

    public float MaxExp;
    public float expDisplay;

    CharacterUI charUI;

    // Start is called before the first frame update
    void Start()
    {
        playerInf = GetComponent<Player>();
        playerRB = playerInf.playerRB;
        wepInv = WeaponInventory.current;
        MeleeToggle = playerInf.playerMeleeWep;

        charUI = CharacterUI.current;

        camShake = Camera.main.GetComponent<ObjectShake>();
        charUI.WeaponIconChange(weapons[currentWeapon].weaponInf.WeaponIcon);

    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the pause check so weapon sounds pause and resume with Time.timeScale.
        SoundParams();
        if(Time.timeScale == 0) {
            return;
        }

        if(playerInf.isDead) {
            overheatEffect.Stop();
            return;
        }

        ShootParams();
        WeaponExp();

        // Drawn after a shot adds heat but before WeaponHeat cools it.
        charUI.HeatBarUpdate(currentEnergy);

        // A maxEnergy of 0 switches heat off for the weapon in both Shoot and WeaponHeat.
        maxEnergy = weapons[currentWeapon].weaponInf.maxEnergy;

        if(Time.timeScale != 0) {
            WeaponHeat();
        }

        // Slot 0 has no heat effect and keeps the fists component enabled.
        if(currentWeapon == 0) {
            overheatEffect.Stop();
            playerInf.playerFists.enabled = true;
        }



        // Visual effects

        if(weapons[currentWeapon].weaponInf.displayLineRenderer) {
            lineRend.startWidth = lineRendWidth;
            lineRend.endWidth = lineRendWidth;
            lineRendColor = weapons[currentWeapon].weaponInf.lineRendColor[currentWeaponLvl-1];
            lineRend.startColor = lineRendColor;
            lineRend.endColor = lineRendColor;


            // For example, a beam of width 0.5 fades out in five frames.
            if(lineRendWidth > 0) {
                lineRendWidth -= 0.1f;
            }

            if(lineRendWidth < 0) {
                lineRendWidth = 0;
            }
        }

        // Chosen again every frame from the current slot and level.
        muzzleflash = weapons[currentWeapon].muzzleFlashes[currentWeaponLvl-1];
    }

    void SoundParams() {
        if(Time.timeScale == 0) {
            WeaponSounds.Pause();
        }else {
            WeaponSounds.UnPause();
        }
    }

    void WeaponHeat() {

        // Handles Energy and Overheat

        for (int i = 0; i < weapons.Count; i++) {
            if(weapons[i].energy > 0 && i != currentWeapon) {
                weapons[i].energy -= weapons[i].weaponInf.energyCooldown[weapons[i].WeaponLvl-1];
            }else if(weapons[i].energy <= 0) {
                weapons[i].energy = 0;

                if(weapons[i].isOverheating) {
                    weapons[i].isOverheating = false;
                }
            }
        }


        if(maxEnergy != 0) {

            overheatEffect.transform.position = weapons[currentWeapon].GunEnd.position;

            float EnergyCooldown = weapons[currentWeapon].weaponInf.energyCooldown[currentWeaponLvl-1];
            // Saves currentEnergy into the slot before this frame's cooling; WeaponSwitch reads it
            // back.
            weapons[currentWeapon].energy = currentEnergy;
            // The field follows the slot's flag, so a flag set further down reaches this field on
            // the next frame.
            isOverheating = weapons[currentWeapon].isOverheating;

            if(currentEnergy > 0) {
                currentEnergy -= EnergyCooldown;

                // Spinning while not firing cools an extra 0.08 per frame.
                if(!isWeaponActive && playerInf.isSpinning) {
                    currentEnergy -= 0.08f;
                }
            }

            if(!isOverheating) {
                overheatEffect.Stop();
            }else {
                if(!overheatEffect.isPlaying) {
                    overheatEffect.Play();
                }
            }

            // Overheat Mechanic

            if(currentEnergy >= maxEnergy && !isOverheating) {
                overheatEffect.Play();
                AudioManager.instance.Play("wepOverheat");
                overheatUIAnim.SetTrigger("open");
                // Overheating blocks firing in ShootParams until the heat drains to 0, where the
                // check below clears it.
                weapons[currentWeapon].isOverheating = true;
            }

            if(currentEnergy <= 0 && isOverheating) {
                AudioManager.instance.Play("wepRecover");
                overheatUIAnim.SetTrigger("close");
                weapons[currentWeapon].isOverheating = false;
            }

            // Emission goes from black to full red as heat rises: max 100 and heat 40 give t = 0.4
            // and color (0.4, 0, 0).
            float t = Mathf.Clamp01(currentEnergy/maxEnergy);
            Material mat = weapons[currentWeapon].weaponMaterial;
            mat.EnableKeyword("_EMISSION");
            mat.globalIlluminationFlags = MaterialGlobalIlluminationFlags.RealtimeEmissive;
            
            if(currentEnergy > 0) {
                mat.SetColor("_EmissionColor", new Color(t,0,0,1));
            }else {
                mat.SetColor("_EmissionColor", Color.black);
                // Clamps any overshoot below zero.
                currentEnergy = 0;
                isOverheating = false;
            }

        }
    }

    public void GetWeapon(WeaponSpecs getWeapon) {
        // Add new weapon to equipped uninstantiatedWeapons
        if(weapons.Count < 5) {
            Sprite weaponIcon = getWeapon.weaponInf.WeaponIcon;

            // Holds at most five slots, and a sixth weapon is dropped without notice. The
            // inventory UI gets the new slot's index.
            weapons.Add(getWeapon);
            wepInv.AddWep(weapons.Count-1, weaponIcon);
        }
    }

    public void WeaponSwitch(int Switch) {

        // Switch must be a valid index. The outgoing model is hidden first.
        if(weapons[currentWeapon].weaponObject) {
            weapons[currentWeapon].weaponObject.SetActive(false);
        }

        currentWeapon = Switch;
        // Restores the saved heat and overheat flag of the incoming weapon. The outgoing weapon's
        // heat was already saved by WeaponHeat.
        currentEnergy = weapons[currentWeapon].energy;
        isOverheating = weapons[currentWeapon].isOverheating;


        // Restores the overheat UI for the incoming weapon; hardClose shuts it for a weapon that
        // is not overheating.
        if(weapons[currentWeapon].isOverheating) {
            overheatUIAnim.SetTrigger("open");
        }else {
            overheatUIAnim.SetTrigger("hardClose");
        }


        // gunEnd keeps the previous weapon's point when the new slot has no model.
        if(weapons[currentWeapon].weaponObject) {
            weapons[currentWeapon].weaponObject.SetActive(true);
            gunEnd = weapons[currentWeapon].GunEnd;
        }

        

        // Enables MeleeWeapon only for melee weapons, and its OnEnable then resets the multiplier.
        MeleeToggle.enabled = weapons[currentWeapon].weaponInf.isMeleeWeapon;


        if(weapons[currentWeapon].weaponInf.displayLineRenderer) {
            lineRend = gunEnd.GetComponent<LineRenderer>();
        }else {
            lineRend = null;
        }

        ObjectPool.PlaySound(weapons[currentWeapon].weaponInf.Equip, 0.6f);

        charUI.WeaponIconChange(weapons[currentWeapon].weaponInf.WeaponIcon);

        playerVis.HoldType(weapons[currentWeapon].weaponInf.HoldType);
    }

    /// <summary>
    /// Blocks firing for 0.1 s through ShootParams.
    /// </summary>
    IEnumerator SwitchBuffer() {
        switchBuffer = true;
        yield return new WaitForSeconds(0.1f);
        switchBuffer = false;

    }




// WEAPON UPGRADE FUNCTION
    void WeaponExp() {
        // Per-level data is refreshed every frame, so after a level-up the projectile, sound and
        // MaxExp change on the next frame.
        currentWeaponLvl = weapons[currentWeapon].WeaponLvl;
        MaxExp = weapons[currentWeapon].weaponInf.MaxValues[currentWeaponLvl-1];
        weapons[currentWeapon].Projectile = weapons[currentWeapon].weaponInf.Projectiles[currentWeaponLvl-1];
        weapons[currentWeapon].Shoot = weapons[currentWeapon].weaponInf.ShootSounds[currentWeaponLvl-1];

        expDisplay = weapons[currentWeapon].WeaponExp;

        if(currentWeaponLvl < 3) {
            // Level 3 is the cap. Below it, reaching MaxExp raises the level and sets experience
            // to 0, and any amount above MaxExp is dropped.
            if(weapons[currentWeapon].WeaponExp >= MaxExp) {
                weapons[currentWeapon].WeaponLvl += 1;
                weapons[currentWeapon].WeaponExp = 0;

                // Looks up the new level's flash by scene path, but Update overwrites muzzleflash
                // from the slot's array every frame.
                muzzleflash = GameObject.Find("gunEnd/muzzle_lv" + weapons[currentWeapon].WeaponLvl).GetComponent<ParticleSystem>();
                AudioManager.instance.Play("levelup");
                Vector3 disposition = new Vector3(0,3,0);
                GameObject lvlUpInfo = (GameObject)Instantiate(Resources.Load("resource_textMesh/3DtextDisp"), transform.position+disposition, Quaternion.identity, transform);

                lvlUpInfo.GetComponent<TextMesh>().text = "LEVEL UP!";
                Destroy(lvlUpInfo,1.5f);

            }
        }

        // Pending experience moves one point per 0.28 s: a new AddExp starts only once the last
        // one has waited.
        if(expShareHolder > 0 && !addingExp) {
            StartCoroutine("AddExp");
        }

    }


    /// <summary>
    /// Gates only the queueing: experience already queued still flows in after the weapon reaches
    /// MaxExp.
    /// </summary>
    public void GainExp(float exper) {
        if(weapons[currentWeapon].WeaponExp < MaxExp) {
            expShareHolder += exper;
        }
    }



    IEnumerator AddExp() {
        addingExp = true;
        // A fraction left pending moves whole, so the pending value never goes negative.
        float gain = expShareHolder < 1 ? expShareHolder : 1;
        // Goes to whichever weapon is current when each step runs. Example: 2.5 pending moves in
        // as 1, 1 and 0.5 over about 0.84 s.
        weapons[currentWeapon].WeaponExp += gain;
        expShareHolder -= gain;
        yield return new WaitForSeconds(0.28f);
        addingExp = false;
    }


    void ShootParams() {
        // Player shooting  
        if(Time.time > nextFire) {
            // isWeaponActive means the fire cooldown is running; MeleeWeapon also writes it from
            // isSwinging. Example: firing at 10 s with a FireRate of 0.5 blocks fire until
            // Time.time passes 10.5.
            isWeaponActive = false;
        }else {
            isWeaponActive = true;
        }

        if(switchBuffer) {
            return;
        }

        bool autoRepeat = weapons[currentWeapon].weaponInf.isAutomatic;
        FireRate = weapons[currentWeapon].weaponInf.FireRate[currentWeaponLvl-1];

        if(!isWeaponActive && !isOverheating) {
            // Automatic weapons fire while the button is held, others once a press; both wait
            // FireRate before the next shot.
            if(autoRepeat ? Input.GetButton("Fire1") : Input.GetButtonDown("Fire1")) {
                nextFire = Time.time + FireRate;

                Shoot();
            }
        }
    }
    void Shoot() {
        // Player Weapon Shoot Functions
        if(maxEnergy > 0) {
            float EnergyPower = weapons[currentWeapon].weaponInf.energyPower[currentWeaponLvl-1];
            currentEnergy += EnergyPower;

            // Warns once heat reaches 80% of max, for example 80 of 100.
            if(currentEnergy >= maxEnergy*0.8f) {
                AudioManager.instance.Play("wepHeatshot");
            }
        }

        if(weapons[currentWeapon].weaponInf.screenShake) {
            camShake.Shake(0.2f,1.25f);
        }


        // Melee and UniqueBehavior weapons stop after heat and shake, with no flash, sound,
        // projectile, ray or recoil here.
        if(weapons[currentWeapon].weaponInf.isMeleeWeapon || weapons[currentWeapon].weaponInf.UniqueBehavior) {
            return;
        }

        muzzleflash.Play();

        playerVis.ShootAnim();

        WeaponSounds.PlayOneShot(weapons[currentWeapon].Shoot, 0.8f);

        if(weapons[currentWeapon].weaponInf.Projectiles[currentWeaponLvl-1]) {
            // Spawned in the next FixedUpdate.
            shootProj = true;
        }

        if(weapons[currentWeapon].weaponInf.isRaycast) {
            RayShoot();
        }

        Vector3 Recoil = weapons[currentWeapon].weaponInf.Recoil[currentWeaponLvl-1];
        // Recoil is applied in the player's local space.
        playerRB.AddRelativeForce(Recoil, ForceMode.Impulse);
    }

    void FixedUpdate() {
        if(shootProj) {
            ProjShoot();
        }
    }

    void ProjShoot() {
        bool followMomentum = weapons[currentWeapon].weaponInf.FollowMomentum;
        GameObject projectile = weapons[currentWeapon].Projectile;
        float ProjForce = weapons[currentWeapon].weaponInf.ProjectileForce;
        float ShotSpread = weapons[currentWeapon].weaponInf.SpreadRate;
        Vector3 velocity = weapons[currentWeapon].weaponInf.shootVelocity[currentWeaponLvl-1];

        Rigidbody spawnedProj = ObjectPool.Spawn(projectile.name, gunEnd.position, gunEnd.localRotation).GetComponent<Rigidbody>();


        // A fast player adds momentum. At speed 20 and ProjForce 100 the extra push is 100 × 20 ×
        // 0.015 = 30.
        if(followMomentum && playerRB.velocity.magnitude > 15) {
            spawnedProj.AddRelativeForce(gunEnd.right*ProjForce*playerRB.velocity.magnitude*0.015f, ForceMode.Acceleration);
        }

        spawnedProj.AddRelativeForce(gunEnd.right*ProjForce, ForceMode.Acceleration);
        // Spread is a random impulse on world x and z, up to SpreadRate either way.
        spawnedProj.AddForce(Random.Range(-ShotSpread, ShotSpread), 0, Random.Range(-ShotSpread, ShotSpread), ForceMode.Impulse);
        spawnedProj.AddRelativeForce(velocity, ForceMode.Acceleration);

        shootProj = false;
    }

    void RayShoot() {

        // Parameters from Weapon Type
        bool sendsForce = weapons[currentWeapon].weaponInf.sendsForce;
        bool isPiercing = weapons[currentWeapon].weaponInf.PiercingRayCast;
        float Range = weapons[currentWeapon].weaponInf.RayCastRange[currentWeaponLvl-1];
        float Width = weapons[currentWeapon].weaponInf.RayCastWidth[currentWeaponLvl-1];
        int MinDmg = weapons[currentWeapon].weaponInf.RayCastMinDamage[currentWeaponLvl-1];
        int MaxDmg = weapons[currentWeapon].weaponInf.RayCastMaxDamage[currentWeaponLvl-1];
        float Force = weapons[currentWeapon].weaponInf.RayCastForce[currentWeaponLvl-1];
        float UpwardsForce = weapons[currentWeapon].weaponInf.RayCastUpwardsForce[currentWeaponLvl-1];

        // Handles one hit or miss: it spawns the impact effect, draws the beam, and applies
        // damage, force and experience to targets.
        void PerformHit(RaycastHit hit) {
            if(hit.collider != null) {
                ObjectPool.Spawn(weaponHitEffect, hit.point, Quaternion.LookRotation(hit.normal));
            }
            // The beam stops at the hit distance. It runs the full Range when nothing was hit or
            // the hit was the player itself.
            Vector3 target = gunEnd.position + ((hit.collider != null && hit.collider.gameObject != playerInf.gameObject) ? (gunEnd.right * hit.distance) : (gunEnd.right * Range));

            if(weapons[currentWeapon].weaponInf.displayLineRenderer) {
                lineRend.SetPosition(0, gunEnd.position);
                lineRend.SetPosition(1, target);
                lineRendWidth = Width;
                lineRend.startWidth = 0;
                lineRend.endWidth = lineRendWidth;
            }

            if(hit.collider != null && hit.collider.CompareTag("target")) {
                var thit = hit.collider.GetComponentInParent<Target>();
                // The int Random.Range excludes MaxDmg, so a min of 5 and a max of 10 deal 5 to 9.
                thit.RecieveDamage(Random.Range(MinDmg, MaxDmg), true);

                // Unlike the melee Attack, upwards force is also gated by sendsForce here.
                if(sendsForce) {
                    thit.RecieveForce(Force);
                    thit.RecieveUpwardsForce(UpwardsForce);
                }

                        

                if(thit.Health > 5) {  
                    float bonusExp = thit.hurtExperience;
                    GainExp(bonusExp);
                }else {
                   
                    float bonusExp = thit.deathExperience;
                    GainExp(bonusExp);
                }

                // Karma is read from targetInf here, while Attack reads it from the target
                // directly.
                playerInf.GainKarma(thit.targetInf.Karma);
            }
        }

        RaycastHit[] hits;
        // A piercing shot returns every collider along the sweep, in no distance order. Each one
        // goes through PerformHit, so the beam ends at whichever hit is handled last.
        if(isPiercing) {
            hits = Physics.SphereCastAll(gunEnd.position, Width, gunEnd.right, Range);  
        }else {
            // A single cast that misses leaves a default hit with no collider. It spawns no hit
            // effect, and the beam draws at full Range.
            hits = new RaycastHit[1];
            Physics.SphereCast(gunEnd.position, Width, gunEnd.right, out hits[0], Range);
        }

        foreach (RaycastHit hit in hits) {
            PerformHit(hit);
        }

    }
}
