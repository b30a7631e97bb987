/*
 * Drives a car along its PathFollower path using one of four randomly chosen driver profiles, each
 * setting a cruise speed and the size of a sphere-cast "sight" zone. When the cast hits the
 * player, a citizen or a bullet, the car changes speed; once the cast clears, AggroCoolDown
 * restores cruise speed and re-arms the honk and screech flags. Stopped cars honk after a random
 * delay, and wheel spin follows currentSpeed. When the Target's health drops under 300, a flame
 * effect is attached and death runs through Target after a delay. A car whose path is null gets
 * its box collider enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathCreation;

public class CarBehavior : MonoBehaviour
{
    private PathFollower CarPath;

    private Transform InstantiateParent;

    private Target target;
    private TargetInfo targetInf;

    public Transform CarSight;

    private GameObject flame;

    public AudioSource CarHonk;
    public AudioClip CarScreech;
    private bool HonkBuffer;

    private enum DriverBehavior
    {
        Normal,
        Pissed,
        Happy,
        Anxious
    }

    int SetBehavior;
    float behaviorFlag;

    public List<RotateObject> wheels;

    float currentSpeed;
    private float speed;

    private float AggroRadius;
    private float AggroRange;
    private float AggroSpeed;

    private bool enableCollision;
    private bool isAggro;
    private bool setOnFire;

    // Start is called before the first frame update
    void Start()
    {
        CarPath = GetComponent<PathFollower>();

        // The collider starts off, and Update turns it on only once the follower has no path.
        GetComponent<BoxCollider>().enabled = false;

        target = GetComponent<Target>();
        targetInf = target.targetInf;

        InstantiateParent = GameObject.Find("---Instantiated").transform;

        // The integer Random.Range excludes its max, so SetBehavior is 0 to 3, one per case. For
        // example, profile 3 cruises at 30 and jumps to 160 on seeing the player, while the other
        // profiles stop (AggroSpeed 0).
        SetBehavior = Random.Range(0, 4);

        switch (SetBehavior)
        {
            case 0:
                speed = 65;
                AggroSpeed = 0;
                AggroRadius = 10;
                AggroRange = 40;
                break;

            case 1:
                speed = 150;
                AggroSpeed = 0;
                AggroRadius = 20;
                AggroRange = 40;
                break;

            case 2:
                speed = 50;
                AggroSpeed = 0;
                AggroRadius = 10;
                AggroRange = 100;
                break;

            case 3:
                speed = 30;
                AggroSpeed = 160;
                AggroRadius = 10;
                AggroRange = 70;
                break;
        }

        // currentSpeed is what BehaveCar pushes to the PathFollower each frame; speed keeps the
        // cruise value for AggroCoolDown to restore.
        currentSpeed = speed;
    }

    // Update is called once per frame
    void Update()
    {
        if (CarPath.pathCreator != null)
        {
            BehaveCar();
        }
        else
        {
            // enableCollision makes this a one-time switch.
            if (!enableCollision)
            {
                GetComponent<BoxCollider>().enabled = true;
                enableCollision = true;
            }
        }

        if (setOnFire)
        {
            StartCoroutine("Denonate");
        }

        // setOnFire gates this, so the flame is spawned once and PositionSet keeps it on the car.
        if (target.Health < 300 && !setOnFire)
        {
            GameObject newflame = Instantiate(Resources.Load("resource_effects/particles/particle_flame") as GameObject, 
                transform.position, Quaternion.Euler(0, 0, 0), InstantiateParent);
            newflame.GetComponent<PositionSet>().target = gameObject.transform;
            flame = newflame;
            setOnFire = true;
        }
    }

    bool ScreechIt = true;

    void BehaveCar()
    {
        CarPath.speed = currentSpeed;

        RaycastHit ray;

        // Casts along CarSight.right with radius AggroRadius out to AggroRange. In profile 1,
        // AggroRange is set to 0 below until the cooldown puts it back to 40.
        if (Physics.SphereCast(transform.position, AggroRadius, CarSight.right, out ray, AggroRange))
        {
            if (ray.collider.gameObject.CompareTag("Player"))
            {
                currentSpeed = AggroSpeed;
                // Cancelling the cooldown on every frame that something is in sight holds the car
                // until the cast clears.
                StopCoroutine("AggroCoolDown");
                isAggro = true;

                // For profile 1, behaviorFlag 1 makes AggroCoolDown wait an extra 6.5 s before
                // restoring AggroRange to 40.
                if(SetBehavior == 1)
                {
                    behaviorFlag = 1f;
                    AggroRange = 0;
                }

                // ScreechIt limits the screech to once per aggro episode, and AggroCoolDown
                // re-arms it.
                if (ScreechIt)
                {
                    ObjectPool.PlaySound(CarScreech, 0.5f);
                    ScreechIt = false;
                }
            }

            if (ray.collider.gameObject.CompareTag("citizen") || ray.collider.gameObject.CompareTag("bullet"))
            {
                currentSpeed = 0;
                StopCoroutine("AggroCoolDown");
                // behaviorFlag 2 selects the shorter random 0.8–2.5 s wait in AggroCoolDown.
                behaviorFlag = 2f;
                isAggro = true;
            }
        }
        else
        {
            // isAggro makes the cooldown start only once, on the first frame with nothing in
            // sight.
            if (isAggro)
            {
                isAggro = false;
                StartCoroutine("AggroCoolDown");
            }
        }

        foreach (RotateObject rotWheel in wheels)
        {
            // The wheel spin rate is currentSpeed with its sign flipped, so the wheels stop when
            // the car stops.
            rotWheel.rotX = currentSpeed * -1f;
        }

        // Profile 2 never honks, and HonkBuffer allows only one pending HonkAtEm at a time.
        if (!HonkBuffer && currentSpeed == 0 && SetBehavior != 2)
        {
            StartCoroutine("HonkAtEm");
            HonkBuffer = true;
        }
    }

    /// <summary>
    /// Total wait is 0.8–2.5 s after a citizen or bullet, otherwise 3.5 s, or 3.5 + 6.5 = 10 s for
    /// profile 1 after seeing the player. It then restores cruise speed, cancels any pending honk
    /// and re-arms the screech.
    /// </summary>
    IEnumerator AggroCoolDown()
    {
        if(behaviorFlag == 2f)
        {
            yield return new WaitForSeconds(Random.Range(0.8f, 2.5f));
            behaviorFlag = 0f;
        }      
        else
        {
            yield return new WaitForSeconds(3.5f);
        }

        //Pissed off behavior
        if (SetBehavior == 1 && behaviorFlag == 1f)
        {
            yield return new WaitForSeconds(6.5f);
            AggroRange = 40;
            behaviorFlag = 0f;
        }

        currentSpeed = speed;
        StopCoroutine("HonkAtEm");
        HonkBuffer = false;
        ScreechIt = true;
        isAggro = false;

        yield return null;
    }

    IEnumerator HonkAtEm()
    {
        // Honks after 1.2–6.5 s, then clears HonkBuffer so BehaveCar can schedule another honk if
        // the car is still stopped.
        yield return new WaitForSeconds(Random.Range(1.2f, 6.5f));
        CarHonk.Play();
        HonkBuffer = false;
        yield return null;
    }

    IEnumerator Denonate()
    {
        // After 5 s the flame is destroyed and Target.TargetDeath handles the car's death.
        yield return new WaitForSeconds(5f);
        Destroy(flame);
        target.TargetDeath();
        yield return null;
    }
}
