/*
 * Runs a three-step unarmed combo on Fire1 presses. A coroutine counts ticks in currentTime to
 * hold a combo window open. Each press inside the window advances currentAttack, which picks the
 * animation trigger. Attack then reads the same index to select range, width, damage and force
 * from the current weapon's per-attack arrays. It sweeps a sphere ahead of the player, damaging
 * every target hit and crediting karma and notoriety.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FistCombat : MonoBehaviour
{
    /// <summary>
    /// Kept in 0 to 2, matching the Attacks values and the per-attack array indices.
    /// </summary>
    public int currentAttack;

    private bool isAttacking;

    public float attackTimer = 30f;
    private Player playerInf;
    private Animator playerAnim;
    private Rigidbody playerRB;
    private PlayerVisual playerVis;
    private CharacterInfo charInf;
    private Weapon playerWep;
    private MeleeWeapon playerMeleeWep;
    /// <summary>
    /// Written by AttackTimer; a value above 0 means the combo window is open.
    /// </summary>
    public float currentTime;
    

    // Start is called before the first frame update
    void Start()
    {
        playerInf = Player.current;
        playerRB = playerInf.playerRB;
        playerVis = playerInf.playerVis;
        playerAnim = playerVis.playerAnim;
        playerWep = playerInf.playerWep;
        playerMeleeWep = playerInf.playerMeleeWep;
        charInf = playerInf.charInf;
    }

    private enum Attacks {
        Punch01,
        Punch02,
        Kick
                        }

    // Update is called once per frame
    void Update()
    {
        // Nothing in this class turns the component back on.
        if (playerMeleeWep.isActiveAndEnabled || playerWep.currentWeapon != 0)
            this.enabled = false;

        // After AttackTimer finishes, currentTime sits at attackTimer. Clearing it stops the next
        // fresh press from counting as inside the window and skipping the first punch.
        if (currentTime == attackTimer)
        {
            currentTime = 0;
        }

        if (currentAttack >= 3)
        {
            currentTime = 0;
            StopAllCoroutines();
            isAttacking = false;
            currentAttack = 0;
        }

        if (Input.GetButtonDown("Fire1") && currentAttack < 3)
        {

           

            // On a first press currentTime is still 0, so the advance below is skipped and Punch01
            // plays.
            if (isAttacking == false)
            {
                StartCoroutine("AttackTimer", attackTimer);
                isAttacking = true;
            }

            // A later press inside the window moves to the next attack, after the kick back to the
            // first punch, and restarts the window from zero.
            if (currentTime > 0 && isAttacking == true && currentAttack < 3)
            {
                currentAttack = (currentAttack + 1) % 3;
                currentTime = 0;
                StopAllCoroutines();
                StartCoroutine("AttackTimer", attackTimer);
            }

            switch (currentAttack)
            {
                case (int)Attacks.Punch01:
                    playerAnim.SetTrigger("Punch01");
                    // Only when already moving faster than 10 units per second does the attack add
                    // a forward lunge in local space.
                    if (playerRB.velocity.magnitude > 10 && playerInf.playerMov.isActiveAndEnabled)
                        playerRB.AddRelativeForce(0f, 0f, 12950f, ForceMode.Impulse);
                    break;

                case (int)Attacks.Punch02:
                    playerAnim.SetTrigger("Punch02");
                    if (playerRB.velocity.magnitude > 10 && playerInf.playerMov.isActiveAndEnabled)
                        playerRB.AddRelativeForce(0f, 0f, 12950f, ForceMode.Impulse);
                    break;

                case (int)Attacks.Kick:
                    playerAnim.SetTrigger("Kick");
                    if (playerRB.velocity.magnitude > 10 && playerInf.playerMov.isActiveAndEnabled)
                        playerRB.AddRelativeForce(0f, 0f, 53050f, ForceMode.Impulse);
                    AudioManager.instance.Play("kickSFX");
                    break;
            }
        }
    }

    /// <summary>
    /// Counts one tick per wait, each at least 0.01 s and at least a frame, so the default 30 lasts
    /// at least 0.3 s. It then ends the combo.
    /// </summary>
    private IEnumerator AttackTimer(float time)
    {
        while (currentTime < time)
        {
            yield return new WaitForSeconds(.01f);
            currentTime++;
        }

        isAttacking = false;
        currentAttack = 0;
       
    }

    public void Attack()
    {
        RaycastHit[] hits;

        // All six arrays need an entry for each of the three attack indices.
        float range = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastRange[currentAttack];
        float width = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastWidth[currentAttack];
        int minDmg = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastMinDamage[currentAttack];
        int maxDmg = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastMaxDamage[currentAttack];
        float force = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastForce[currentAttack];
        float upForce = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastUpwardsForce[currentAttack];
        bool forceEnabled = playerWep.weapons[playerWep.currentWeapon].weaponInf.sendsForce;
        // Sweeps forward from a point 3 units ahead of the player along its facing.
        hits = Physics.SphereCastAll(playerInf.transform.position + playerInf.transform.forward * 3, width, playerInf.transform.forward, range);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.CompareTag("target"))
            {
                Target hitTarget = hit.collider.GetComponentInParent<Target>();
                // Damage is applied once per collider hit, and each hit target also receives the
                // upward force, karma, notoriety and a punch sound.
                hitTarget.RecieveDamage(Random.Range(minDmg, maxDmg), true);

                if (forceEnabled == true)
                    hitTarget.RecieveForce(force);

                

                hitTarget.RecieveUpwardsForce(upForce);
                playerInf.GainKarma(hitTarget.Karma);
                playerInf.GainNotoriety(hitTarget.Notoriety);
                AudioManager.instance.Play("punchSFX");
                continue;
            }
        }
    }
}
