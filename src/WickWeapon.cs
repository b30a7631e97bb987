/*
 * Runs a chaining curse for a melee weapon. Each ApplyCurse call first damages every target
 * already cursed. Then, if the new target is not yet cursed and the level's cap allows, it parents
 * a curse effect with a trail above that target. Trails link each mark to the mark before it, and
 * one countdown, restarted on every application or hit, clears all marks and targets when it ends.
 * The level read from the player's Weapon each frame indexes every per-level array as level minus
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WickWeapon : MonoBehaviour
{
    [Header("Visuals")]
    public GameObject[] curseEffects= new GameObject[] {null,null,null};
    public AudioClip[] CurseSfx=new AudioClip[] { null, null, null };
    public AudioClip[] HitSfx = new AudioClip[] { null, null, null };

    [Header("Player Info")]
    Player playerInf;
    MeleeWeapon meleeWepInf;
    Weapon playerWep;
    WeaponType weaponInf;
    [Header("Weapon Data")]
    public List<Target> targets = new List<Target>();
    public List<Transform> curses = new List<Transform>();
    public float[] curseTime=new float[]{0f,0f,0f};
    public int[] maxCurses=new int[]{0,0,0 };
    public Material trailMaterial;
    [Header("Audio")]
    public AudioSource aSrc;
    float nextSound;
    public bool canSound;
    int CurrentLevel;
    void Start()
    {
        playerInf = Player.current;
        playerWep = playerInf.GetComponent<Weapon>();
        meleeWepInf = playerInf.GetComponent<MeleeWeapon>();
        // The weapon's own sound source replaces any value set in the inspector.
        aSrc = playerWep.WeaponSounds;
        weaponInf = meleeWepInf.weaponInf;
    }


    void Update()
    {
        CurrentLevel = playerWep.currentWeaponLvl;
        // A shared throttle: ApplyCurse and CurseDmg both set nextSound half a second ahead.
        if (Time.time > nextSound)
            canSound = true;
        else
            canSound = false;
        for (int i = 0; i < targets.Count; i++)
        {
            var target = targets[i];
            if (target.Health == 0 || target == null)
            {
                targets.Remove(target);
            }
        }
        for (int i = 0; i < curses.Count; i++)
        {
            var curse = curses[i];
            if(curse!=null)
            if (curse.GetComponentInParent<Target>().Health == 0)
            {
                // Destroy takes effect at the end of the frame, so the null reference is removed
                // on a later pass.
                Destroy(curse.gameObject);
            }
            if (curse == null)
            {
                curses.Remove(curse);
            }
        }
    }
    public void ApplyCurse(Target target)
    {
        // Existing targets are hit before the new one is added, so a target is not damaged on the
        // call that curses it.
        if (targets.Count > 0)
            CurseDmg();
        // The cap counts marks. With a cap of 3 at the current level, a fourth distinct target
        // stays uncursed until the timer clears the lists.
        if (!targets.Contains(target) &&curses.Count<maxCurses[CurrentLevel-1])
        {
            targets.Add(target);
            if (canSound)
            {
                if (target.Health > 0)
                {
                    aSrc.PlayOneShot(CurseSfx[playerWep.currentWeaponLvl - 1], 0.55f);
                    nextSound = Time.time + 0.5f;
                }
            }
            for (int i = 0; i < curses.Count; i++)
            {
                var curse = curses[i];
                if (curse != null)
                {
                    var t = curse.GetComponent<TrailRenderer>();
                    // Every mark after the first gets a trail point 15 units above the previous
                    // mark's target, drawing a line back along the chain.
                    if (i > 0)
                    {
                        if (curses[i - 1] != null)
                        {
                            var prevTarget = curses[i - 1].parent;
                            if (prevTarget != null)
                            {
                                t.AddPosition(prevTarget.position + new Vector3(0, 15, 0));
                            }
                            t.numCapVertices = 0;
                            t.time = 0.3f;
                            t.startWidth = 5;
                            t.endWidth = 2;
                        }
                    }
                }
            }
            var pos = new Vector3(target.transform.position.x, target.transform.position.y + 15, target.transform.position.z);
            // The mark is parented to the target so it follows the target and is destroyed with
            // it.
            GameObject curseObj = Instantiate(curseEffects[CurrentLevel - 1], pos, Quaternion.identity, target.transform);
            curseObj.AddComponent<TrailRenderer>().material = trailMaterial;
            curses.Add(curseObj.transform);
            // Stopping every coroutine first leaves only one running countdown, so each
            // application restarts the full curse time.
            StopAllCoroutines();
            StartCoroutine("CurseTimer", curseTime[CurrentLevel - 1]);
        }
    }
    IEnumerator CurseTimer(float time)
    {
        yield return new WaitForSeconds(time);
        foreach (Transform curse in curses)
        {
            // A mark already destroyed with its target is skipped.
            if (curse != null)
                Destroy(curse.gameObject);
        }
        curses.Clear();
        targets.Clear();
    }
    void CurseDmg()
    {
        if (canSound)
        {
            ObjectPool.PlaySound(HitSfx[playerWep.currentWeaponLvl - 1], 0.6f);
            nextSound = Time.time + 0.5f;
        }
        if (targets.Count > 0)
        {
            StopAllCoroutines();
            StartCoroutine("CurseTimer", curseTime[CurrentLevel - 1]);
        }
        foreach (Target target in targets)
        {
            if (target != null)
            {
                // Each cursed target takes 5 player damage and an upward launch of 100.
                target.RecieveDamage(5,true);
                target.RecieveUpwardsForce(100);
            }
        }
        foreach (Transform curse in curses)
        {
            if (curse != null)
            {
                curse.GetComponent<ParticleSystem>().Play();
                // Rewards are given per mark: three marks give 1.5 karma and up to 7.5 experience
                // while below the maximum.
                if(playerWep.weapons[playerWep.currentWeapon].WeaponExp< playerWep.MaxExp)
                playerWep.GainExp(2.5f);
                playerInf.GainKarma(0.5f);
            }
        }
        for (int i = 0; i < curses.Count; i++)
        {

            var curse = curses[i];
            // Adds a fresh trail point at each previous mark, so the chain lines keep pointing
            // back as targets move.
            if (i > 0)
            {
                if (curses[i - 1] != null)
                {
                    var prevCurse = curses[i - 1].transform;
                    if (prevCurse != null && curse!=null)
                    {
                        curse.GetComponent<TrailRenderer>().AddPosition(prevCurse.position + new Vector3(0, 15, 0));
                    }
                }
            }
        }
    }
}
