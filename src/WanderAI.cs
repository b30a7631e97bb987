/*
 * Each frame, Wandernow starts a Wander cycle when none is running and moves the object while
 * isWalking is set. A cycle waits, walks, waits, may turn the model to a random heading, then
 * waits a second before clearing isWandering so the next cycle starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WanderAI : MonoBehaviour
{
    public float moveSpeed = 3f;
    public float rotSpeed = 100f;
    Transform TargetModel;

    Animator TargetAnim;

    private void Awake()
    {
        TargetModel = GetComponent<Target>().TargetModel.transform;
        TargetAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        Wandernow();
    }
    bool isWandering;
    bool isWalking;
    float TimeCount = 0;
    //handles random AI movement to simulate a sense of awareness
    void Wandernow()
    {
        if (!isWandering)
        {
            StartCoroutine("Wander");
        }
        if (isWalking)
        {
            // Moves opposite the model's forward axis at moveSpeed units per second.
            transform.position += -TargetModel.forward * moveSpeed * Time.deltaTime;
            TargetAnim.SetBool("isMoving", true);
        }
        else
        {
            TargetAnim.SetBool("isMoving", false);
        }
    }

    IEnumerator Wander()
    {
        Quaternion TargetRot = Quaternion.Euler(TargetModel.eulerAngles.x, TargetModel.eulerAngles.y, TargetModel.eulerAngles.z);
        Vector3 RotRandomizer = new Vector3(TargetModel.eulerAngles.x, Random.Range(0f, 360f), TargetModel.eulerAngles.z);
        // Integer Random.Range excludes the max, so rotate is always 1, rotateWait and walkWait
        // are 1 to 3 seconds, and walkTime is 1 to 4.
        int move = Random.Range(1, 3);
        int rotateWait = Random.Range(1, 4);
        int rotate = Random.Range(1, 2);
        int walkWait = Random.Range(1, 4);
        int walkTime = Random.Range(1, 5);

        // Set at the start, so Wandernow won't start another cycle during the waits.
        isWandering = true;
        TimeCount = 0;

        yield return new WaitForSeconds(walkWait);
        isWalking = true;
        yield return new WaitForSeconds(walkTime);
        isWalking = false;
        yield return new WaitForSeconds(rotateWait);
        if (rotate == 1)
        {
            Quaternion ang = Quaternion.Euler(RotRandomizer);
            // Applied once with TimeCount, which restarts each cycle, so each turn takes the random
            // heading.
            TargetModel.rotation = Quaternion.Slerp(ang, TargetRot, TimeCount);
            TimeCount = TimeCount + Time.deltaTime;

        }

        yield return new WaitForSeconds(1);
        isWandering = false;

        yield return null;
    }

}
