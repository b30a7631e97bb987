/*
 * Lock-on missile weapon. While Fire1 is held, a sphere cast from the gun end acts as a laser that
 * queues tagged targets and marks each with a lock-on graphic. Releasing Fire1 fires one homing
 * missile per queued target. Update runs Seekr only while the game is unpaused, and Seekr
 * refreshes level-based stats every frame, drives EmitLaser and starts FireMissiles. isShooting
 * blocks aiming and new volleys until the coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomingSeeker : MonoBehaviour
{
    [Header("Player Information")]
    public GameObject PlayerObject;
    private Player playerInf;
    private PlayerVisual playerVis;

    [Header("Weapon Information")]
    private Weapon playerWep;
    private WeaponType weaponInf;
    private GameObject projectile;
    private Transform gunEnd;
    private Transform InstantiateParent;

    public LineRenderer linerend;
    public GameObject LockonGFX;

    public AudioClip[] Shoot = new AudioClip[3];

    public Queue<GameObject> targets = new Queue<GameObject>();
    public List<GameObject> lockons = new List<GameObject>();
    public int CurrentWeaponLevel;
    public int MaxMissiles;
    private float RayCastRange;
    private float RayCastWidth;
    private float FireRate;

    private bool isShooting;
    private CharacterUI charUI;

    void Awake()
    {
        // Lock-on graphics are parented under the scene object named ---Instantiated, which must
        // exist when Awake runs.
        InstantiateParent = GameObject.Find("---Instantiated").transform;
        // In local space, the laser's end point is a distance along the renderer's own x axis.
        linerend.useWorldSpace = false;
    }

    void Start()
    {
        playerInf = Player.current;
        PlayerObject = playerInf.gameObject;
        playerVis = playerInf.GetComponentInChildren<PlayerVisual>();
        playerWep = playerInf.GetComponent<Weapon>();
        charUI = CharacterUI.current;

        weaponInf = playerWep.weapons[playerWep.currentWeapon].weaponInf;
        // gunEnd and weaponInf are read once, from the weapon current at Start. The projectile and
        // stats are refreshed every frame in Seekr.
        gunEnd = playerWep.weapons[playerWep.currentWeapon].GunEnd;
    }

    void Update()
    {
        if (Time.timeScale != 0)
        {
            Seekr();
        }
    }

    void Seekr()
    {
        if (Input.GetButton("Fire1") && !isShooting)
        {
            linerend.enabled = true;
            EmitLaser();
        }
        else
        {
            // With Fire1 up or a volley running, every lock-on graphic is destroyed. targets stays
            // queued, so the release in this same frame can still fire.
            linerend.enabled = false;
            foreach (GameObject lockon in lockons)
            {
                Destroy(lockon);
            }

            lockons.Clear();
        }

        if (Input.GetButtonDown("Fire1") && !isShooting)
        {
            playerWep.WeaponSounds.PlayOneShot(playerWep.weapons[playerWep.currentWeapon].Shoot, 0.8f);
        }

        // isWeaponActive follows isShooting, because EmitLaser clears it while aiming and the
        // lock-ons are gone whenever aiming stops.
        if (isShooting)
        {
            playerWep.isWeaponActive = true;
        }
        else if (lockons.Count == 0)
        {
            playerWep.isWeaponActive = false;
        }
        
        if (Input.GetButtonUp("Fire1") && targets.Count > 0 && !isShooting)
        {
            StartCoroutine("FireMissiles");
        }

        CurrentWeaponLevel = playerWep.currentWeaponLvl;
        // Per-level arrays are indexed by level minus one, so currentWeaponLvl must be at least 1
        // and each array needs an entry for every level used.
        projectile = playerWep.weapons[playerWep.currentWeapon].weaponInf.Projectiles[CurrentWeaponLevel - 1];
        FireRate = playerWep.weapons[playerWep.currentWeapon].weaponInf.FireRate[CurrentWeaponLevel - 1];
        RayCastWidth = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastWidth[CurrentWeaponLevel - 1];
        RayCastRange = playerWep.weapons[playerWep.currentWeapon].weaponInf.RayCastRange[CurrentWeaponLevel - 1];

        if(CurrentWeaponLevel == 1)
        {
            MaxMissiles = 3;
        } else if(CurrentWeaponLevel == 2)
        {
            MaxMissiles = 5;
        } else if(CurrentWeaponLevel == 3)
        {
            MaxMissiles = 10;
        }
    }

    void EmitLaser()
{
        playerWep.isWeaponActive = false;
        RaycastHit hit;

        // Any queued target that has been destroyed stops a running volley.
        foreach (var target in targets)
        {
            if (targets.Contains(null))
            {
                StopCoroutine("FireMissiles");
            }
        }

        // Pressing r while aiming drops every queued target and lock-on graphic.
        if (Input.GetKeyDown("r") && targets.Count > 0)
        {
            targets.Clear();
            StopCoroutine("FireMissiles");
            foreach (GameObject lockon in lockons.ToArray())
            {
                Destroy(lockon);
            }
            lockons.Clear();
        }

        // The cast runs along gunEnd.right with RayCastWidth as its radius, up to RayCastRange. A
        // miss draws the laser at full range.
        if (Physics.SphereCast(gunEnd.position, RayCastWidth, gunEnd.right, out hit, RayCastRange))
        {
            if (hit.collider != null)
            {
                linerend.SetPosition(1, new Vector3(hit.distance, 0, 0));
            }

            if (hit.collider.gameObject.CompareTag("target"))
            {

                GameObject hitTarget = hit.collider.gameObject;

                Target targetEnemy = hitTarget.GetComponentInParent<Target>();

                if (!targets.Contains(hitTarget))
                {
                    // When the queue is full, the oldest target is dropped and its lock-on is
                    // destroyed, found by matching positions. The frame then ends without adding
                    // the new target, which is queued on a later frame if still under the laser.
                    // Example at level 1: with three queued, sweeping a fourth drops the first,
                    // and the fourth joins next frame.
                    if (targets.Count == MaxMissiles)
                    {
                        GameObject targetOne = targets.Dequeue();

                        foreach (GameObject lockon in lockons.ToArray()) //Clear current lockon
                        {
                            if (lockon != null)
                            {
                                if (targetOne != null)
                                {
                                    if (lockon.transform.position == targetOne.transform.position)
                                    {
                                        lockons.Remove(lockon);
                                        Destroy(lockon);
                                    }
                                }
                            }
                        }
                        return;
                    }

                    if (lockons.Count < MaxMissiles)
                    {
                        targets.Enqueue(hitTarget);

                        Transform targetGO;
                        targetGO = hitTarget.transform;
                        GameObject tempGo;

                        //Create lock on object for targetting
                        Vector3 targetObjPos = new Vector3(targetGO.position.x, targetGO.position.y, targetGO.position.z);
                        tempGo = Instantiate(LockonGFX, targetObjPos, Quaternion.identity, InstantiateParent);
                        tempGo.transform.localScale = new Vector3(15f, 15f, 15f);
                        var objSetter = tempGo.GetComponent<PositionSet>();
                        objSetter.target = targetGO;
                        lockons.Add(tempGo);
                    }
                }
            }
        }
        else
        {
            linerend.SetPosition(1, new Vector3(RayCastRange, 0, 0));
        }
    }

    IEnumerator FireMissiles()
    {
        isShooting = true;
        // Counter caps the shots at the number of targets queued when the volley started.
        int Counter = targets.Count;
        
        var shootVelocity = playerWep.weapons[playerWep.currentWeapon].weaponInf.shootVelocity[playerWep.currentWeaponLvl - 1];
        var ProjectileForce = playerWep.weapons[playerWep.currentWeapon].weaponInf.ProjectileForce;
        var SpreadRate = playerWep.weapons[playerWep.currentWeapon].weaponInf.SpreadRate;

        foreach (var target in targets)
        {
            playerWep.muzzleflash.Play();
            
            if (target != null && Counter > 0)
            {

                var tempProjectile = ObjectPool.Spawn(projectile.name, gunEnd.position, Quaternion.identity);

                var info = tempProjectile.GetComponent<HomingMissile>();
                info.target = target.transform;

                var tempRB = tempProjectile.GetComponent<Rigidbody>();
                // The launch combines three forces: an instant velocity change of shootVelocity in
                // the missile's local axes, gunEnd.right times ProjectileForce added as a relative
                // acceleration, and a random impulse of up to SpreadRate on world x and z.
                tempRB.AddRelativeForce(shootVelocity, ForceMode.VelocityChange);
                tempRB.AddRelativeForce(gunEnd.right * ProjectileForce, ForceMode.Acceleration);
                tempRB.AddForce(Random.Range(-SpreadRate,SpreadRate), 0f, Random.Range(-SpreadRate, SpreadRate), ForceMode.Impulse);
                
                Counter -= 1;
                playerVis.ShootAnim();
                ObjectPool.PlaySound(Shoot[this.CurrentWeaponLevel - 1], 0.45f);
                charUI.UIShake(1.5f, charUI.WeaponIcon.gameObject);
                // Shots are spaced by FireRate seconds, so a volley of n missiles takes about n
                // times FireRate.
                yield return new WaitForSeconds(FireRate);

            }
        }

        // Emptying the queue and clearing isShooting lets aiming start again.
        targets.Clear();
        isShooting = false;
    }
}
