/*
 * Turns the player's melee weapon into a charge-and-swing attack. Tapping or holding Fire1 raises
 * DamageMultiplier, and Jump at a multiplier of 5 or more starts an airborne spin swing. Attack
 * sweeps a sphere ahead of the player and damages, pushes and rewards whatever it hits, scaled by
 * the multiplier. Each frame Update reads the current slot from the player's Weapon, runs the
 * charge logic and SpinSwing, and copies isSwinging into Weapon.isWeaponActive. Attack resets the
 * multiplier and the charge, so each swing spends the built-up charge once.
 */
using UnityEngine;

public class MeleeWeapon : MonoBehaviour
{
    [Header("Player Info")]
    Player playerInf;
    PlayerVisual playerVis;
    Rigidbody playerRB;
    
    [Header("Weapon Info")]
    public WeaponType weaponInf;
    Weapon playerWep;

    [Header("Melee Data / Conditions")]
    public int DamageMultiplier = 1;
    /// <summary>
    /// ChargeRate climbs 2.5 per held frame toward this cap, so it gets there after six frames
    /// (2.5, 5, ... 15). Only then does the hold timer stop being pushed back.
    /// </summary>
    private float ChargeTime = 15;
    /// <summary>
    /// Delay after ChargeRate stops rising before holding starts adding to DamageMultiplier.
    /// </summary>
    private float holdRate = 0.3f;
    public float ChargeRate;

    [Header("UI")]
    CharacterUI charUI;

    public bool isSwinging;

    public bool spinSwingInit;
    public bool isSpinSwinging;

    int weaponLevel;
    /// <summary>
    /// Latch of 0 or 1, so the full-charge sounds play once per charge and not every frame.
    /// </summary>
    int fullChargeSfx;

    private float SwingRate;
    /// <summary>
    /// Time after which a held button may raise the multiplier. It moves 0.3 s ahead on every frame
    /// that the charge is still filling.
    /// </summary>
    private float nextMulti;

    void Start()
    {
        playerInf = GetComponent<Player>();
        playerWep = playerInf.playerWep;
        playerRB = playerInf.playerRB;
        playerVis = playerInf.playerVis;

        charUI = CharacterUI.current;
    }

    /// <summary>
    /// Weapon.WeaponSwitch enables this component only when the new slot is a melee weapon, so each
    /// switch to one starts uncharged.
    /// </summary>
    void OnEnable() {
        DamageMultiplier = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Slot data is read before the pause check. WeaponLvl runs from 1 to 3, hence the -1
        // index.
        weaponInf = playerWep.weapons[playerWep.currentWeapon].weaponInf;
        weaponLevel = playerWep.weapons[playerWep.currentWeapon].WeaponLvl;
        SwingRate = weaponInf.FireRate[weaponLevel-1];

        if(Time.timeScale == 0) {
            return;
        }

        // Melee logic scripts
        if((Input.GetButton("Fire1") || isSpinSwinging) && !playerInf.isDrifting) {
            // Holding Fire1 or spinning sets this and drifting blocks it. It stays true until a
            // spin swing lands in SpinSwing.
            isSwinging = true;
        }

        // Runs before the charge checks below, so when a spin frame resets DamageMultiplier to 1
        // the full-charge effect also stops on that same frame.
        SpinSwing();

        if(DamageMultiplier >= 5) {
            // The effect is moved to the gun end every frame because the weapon moves with the
            // player.
            playerInf.MeleeWepCharged.transform.position = playerWep.weapons[playerWep.currentWeapon].GunEnd.position;
            playerInf.MeleeWepCharged.Play();

            if(fullChargeSfx == 0) {
                AudioManager.instance.Play("bat_fullCharge");
                AudioManager.instance.Play("bat_holdCharge");
                fullChargeSfx = 1;
            }

        } else {
            playerInf.MeleeWepCharged.Stop();
            AudioManager.instance.Stop("bat_holdCharge");
            fullChargeSfx = 0;

        }

        if(!isSpinSwinging && !playerInf.isDrifting) {
            if(Input.GetButtonDown("Fire1")) {
                playerVis.ShootAnim();
                playerWep.muzzleflash.Play();
            }

            // Plays when a tap lands on a multiplier of 4 to 7, before the increment below raises
            // it.
            if(Input.GetButtonDown("Fire1") && DamageMultiplier > 3 && DamageMultiplier < 8) {
                AudioManager.instance.Play("melee_smallcharge");
            }

            if(Input.GetButton("Fire1") && ChargeRate < ChargeTime) {
                nextMulti = Time.time + holdRate;
                ChargeRate += 2.5f;
            }

            // && binds tighter than ||: a press adds 1 while the multiplier is below 8, and
            // holding adds 1 per frame while it is below 5 once nextMulti has passed. Example: a
            // press at 1 gives 2. After six held frames ChargeRate reaches 15, and 0.3 s later
            // three frames take it from 2 to 3 to 4 to 5.
            if(Input.GetButtonDown("Fire1") && DamageMultiplier < 8 || Input.GetButton("Fire1") && DamageMultiplier < 5 && Time.time > nextMulti) {
                if(!playerInf.isSpinning) {
                    DamageMultiplier += 1;
                }
            }

            if(Input.GetButton("Fire1") && ChargeRate > 0) {
                playerVis.playerAnim.SetBool("isChargingWep", true);
            }

            // Releasing clears the charge meter but keeps DamageMultiplier; only Attack or a spin
            // resets it.
            if(Input.GetButtonUp("Fire1") && ChargeRate > 0) {
                playerVis.playerAnim.SetBool("isChargingWep", false);
                ChargeRate = 0;
            }
        }

        // Weapon also writes this flag from its fire cooldown in ShootParams, and WeaponHeat reads
        // it.
        if(isSwinging) {
            playerWep.isWeaponActive = true;
        }else {
            playerWep.isWeaponActive = false;
        }

    }

    public void SpinSwing() {
        // Spin swings exist only off the hover board. On it, any spin is cancelled and drifting
        // drains the charge.
        if(!playerInf.EnableHBoard) {
            // Needs full charge and a swing already in progress. The spin itself waits for enough
            // air time.
            if(Input.GetButtonDown("Jump") && DamageMultiplier >= 5 && !spinSwingInit && !isSpinSwinging && isSwinging) {
                AudioManager.instance.Play("bat_lunge");
                spinSwingInit = true;
            }

            // Starts once the player has been airborne for more than 0.8 s; until then the init
            // flag just waits.
            if(spinSwingInit && playerInf.airTime > 0.8f) {
                // Keeps the player's pitch and yaw and adds a random roll of ±25 degrees.
                playerVis.transform.rotation = Quaternion.Euler(transform.eulerAngles.x,transform.eulerAngles.y,Random.Range(-25, 25));
                isSpinSwinging = true;
                AudioManager.instance.Play("hover_driftspin");
                charUI.BoostVisual();
                spinSwingInit = false;
                
            }

            if(isSpinSwinging) {
                // Each spin frame pushes the body forward along its local z and turns the visual
                // base at 3355.5 degrees per second. Charge stays zeroed and weapon switching
                // stays blocked for the whole spin.
                playerRB.AddRelativeForce(0,0,1200,ForceMode.Acceleration);
                playerVis.Base.Rotate(0, 3355.5f * Time.deltaTime, 0, Space.Self);
                playerVis.playerAnim.SetBool("isSpinning", true);
                playerVis.playerAnim.SetBool("isChargingWep", false);
                ChargeRate = 0;
                DamageMultiplier = 1;
                playerInf.canSwitch = false;
                
                // Landing ends the spin, clears isSwinging (the only place it is cleared) and
                // allows switching again.
                if(playerInf.IsGrounded) {
                    AudioManager.instance.Stop("hover_driftspin");
                    playerVis.playerAnim.SetBool("isSpinning", false);
                    playerVis.RotRefresh();
                    ChargeRate = 0;
                    DamageMultiplier = 1;
                    isSwinging = false;
                    isSpinSwinging = false;
                    playerInf.canSwitch = true;
                }
            }

        }else {
            isSpinSwinging = false;
            spinSwingInit = false;
            

            if(playerInf.isDrifting) {
                ChargeRate = 0;
                DamageMultiplier = 1;
                playerVis.playerAnim.SetBool("isChargingWep", false);
            }
        }
    }

    /// <summary>
    /// Range, width, damage and force come from the weapon's stats at Weapon.currentWeaponLvl.
    /// Example: min 10, max 20 and multiplier 5 give Random.Range(50, 100), an int from 50 to 99,
    /// and a force of 4 becomes 4 × 5 × 3 = 60. Upwards force is not scaled and is applied whether
    /// or not sendsForce is set.
    /// </summary>
    public void Attack() {
        // Performs Melee Hit

        float Range = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastRange[playerWep.currentWeaponLvl-1];
        float Width = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastWidth[playerWep.currentWeaponLvl-1];
        int MinDmg = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastMinDamage[playerWep.currentWeaponLvl-1] * DamageMultiplier;
        int MaxDmg = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastMaxDamage[playerWep.currentWeaponLvl-1] * DamageMultiplier;
        float Force = (playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastForce[playerWep.currentWeaponLvl-1] * DamageMultiplier) * 3;
        float UpwardsForce = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastUpwardsForce[playerWep.currentWeaponLvl-1];
        bool sendsForce = playerWep.weapons[playerWep.currentWeapon].weaponInf.sendsForce;

        // The cast starts 3 units ahead of the player along its forward axis, and it sweeps forward.
        RaycastHit[] hits = Physics.SphereCastAll(playerInf.transform.position + playerInf.transform.forward * 3, Width, playerInf.transform.forward, Range);
        // Each collider hit counts on its own, so a target with several colliders in the sweep is
        // damaged and rewarded once per collider.
        foreach (RaycastHit hit in hits) {
            if(hit.collider.CompareTag("target")) {
                var thit = hit.collider.GetComponentInParent<Target>();
                thit.RecieveDamage(Random.Range(MinDmg, MaxDmg), true);

                if(DamageMultiplier >= 5) {
                    AudioManager.instance.Play("homerun");
                    playerWep.camShake.Shake(0.3f,1.25f);
                    charUI.BoostVisual();
                }

                if(sendsForce) {
                    thit.RecieveForce(Force);
                }
                thit.RecieveUpwardsForce(UpwardsForce);

                // Health is read after the damage. Above 5 gives hurt experience and otherwise
                // death experience, and a target at 0 or below gets death experience a second time
                // below. GainExp queues it only while the current weapon is below MaxExp.
                if(thit.Health > 5) {  
                    
                    playerWep.GainExp(thit.hurtExperience);
                }else {
                   
                    playerWep.GainExp(thit.deathExperience);
                }

                if(thit.Health <= 0) {
                    playerWep.GainExp(thit.deathExperience);
                }

                playerInf.GainKarma(thit.Karma);
                playerInf.GainNotoriety(thit.Notoriety);

                // Any WickWeapon among the children adds its curse to every target hit.
                if(GetComponentInChildren<WickWeapon>()) {
                    GetComponentInChildren<WickWeapon>().ApplyCurse(thit);
                }
            }
        }

        playerWep.muzzleflash.Play();

        StopAllCoroutines();

        // The swing spends the charge whether it hits or misses.
        DamageMultiplier = 1;
        ChargeRate = 0;
    }
}
