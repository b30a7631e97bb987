/*
 * Drives rail-grind feedback. The sound emitters play at full volume while the player is
 * hoverboarding on a rail and are silent otherwise. While the PlayerFollower is on this object's
 * PathCreator, the line renderer pulses thin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathCreation;

public class HoverGrinder : MonoBehaviour
{
    public EndOfPathInstruction endOfPathInstruction;

    public PlaySoundOnCollide[] soundEmitter;

    Player playerInf;
    PlayerFollower playerFol;

    public Vector3 PlayerRotAdjust;

    PathCreator setPath;
    bool isEffect;

    public LineRenderer lineRend;

    private void Start()
    {
        playerInf = Player.current;
        playerFol = playerInf.GetComponent<PlayerFollower>();

        // Finds the first PathCreator in this object or its children; it is later compared by
        // reference with the follower's path.
        setPath = gameObject.GetComponentInChildren<PathCreator>();
    }

    private void Update()
    {
        //Enable grind sound emitter
        if (playerInf.EnableHBoard && soundEmitter.Length != 0 && playerInf.OnRail)
        {
            foreach(PlaySoundOnCollide emit in soundEmitter)
            {
                emit.Volume = 1;
            }
        }
        else
        {
            if (soundEmitter.Length != 0)
            {
                foreach (PlaySoundOnCollide emit in soundEmitter)
                {
                    emit.Volume = 0;
                }
            }
        }

        //Rail Grinding effect
        if (playerFol.SetPath == setPath && !isEffect)
        {
            StartCoroutine("RailEffect");
            isEffect = true;
        }
        else if (!isEffect)
        {
            lineRend.startWidth = 1f;
            lineRend.endWidth = 1f;
            StopAllCoroutines();
        }
    }

    IEnumerator RailEffect()
    {
        float timeToWait = 0.01f;
        lineRend.startWidth = 0.1f;
        lineRend.endWidth = 0.1f;

        yield return new WaitForSeconds(timeToWait);

        lineRend.startWidth = 1f;
        lineRend.endWidth = 1f;

        isEffect = false;
    }
}
