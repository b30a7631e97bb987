/*
 * Plays character sounds through public methods. Each footstep also plays the player's dust cloud
 * and, at most once per random 0.2 to 1.2 second window, a hover board rustle gated by rustleSet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayAudio : MonoBehaviour
{
    public CharacterInfo character;
    bool rustleSet = true;

    public ParticleSystem dustcloud;

    private void Awake()
    {
        // Replaces any dust cloud set in the Inspector with the player's, so Player.current must
        // already be set when this Awake runs.
        dustcloud = Player.current.dustcloud;
    }
    public void PlayFootstep()
    {
        if (rustleSet)
            StartCoroutine("RustleMe");
        ObjectPool.PlaySound(character.footstep, 0.25f);
        dustcloud.Play();
    }

    IEnumerator RustleMe()
    {
        // Cleared before the wait, so footsteps during the wait skip the rustle and only the
        // coroutine sets it back.
        rustleSet = false;
        AudioManager.instance.Play("hoverboardRustle");
        yield return new WaitForSeconds(Random.Range(0.2f,1.2f));
        rustleSet = true;
    }

    public void PlayThud()
    {
        ObjectPool.PlaySound(character.thud, 1f);
    }

    public void PlayHoverThud()
    {
        AudioManager.instance.Play("hover_thud");
    }

}
