/*
 * Plays a random clip from SoundClips when anything enters the trigger or collides, or only
 * Player-tagged objects when PlayerOnly is set. 3D sounds go through an AudioSource added at
 * Start; the rest go through ObjectPool.
 */
using UnityEngine;

public class PlaySoundOnCollide : MonoBehaviour
{
    public float Volume = 1;
    public AudioClip[] SoundClips;
    public bool PlayerOnly;
    public bool is3dSound;

    AudioSource aSrc;

    private void Start()
    {
        if (is3dSound)
        {
            // The source exists only when is3dSound is set, and playSound uses it only in that
            // case.
            aSrc = gameObject.AddComponent<AudioSource>();
            aSrc.spatialBlend = 0.4f;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!PlayerOnly)
        {
            playSound();
            return;
        }
        else
        {
            if (other.gameObject.CompareTag("Player"))
            {
                playSound();
            }

        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!PlayerOnly)
        {
            playSound();
            return;
        }
        else
        {
            if (collision.gameObject.CompareTag("Player"))
            {
                playSound();
            }

        }
    }

    void playSound()
    {
        if (is3dSound)
        {
            // A 3D sound is skipped while the previous one is still playing, so rapid hits don't
            // stack.
            if (!aSrc.isPlaying)
            {
                // Integer Random.Range excludes its upper bound, so any index from 0 to Length - 1
                // can be picked.
                aSrc.PlayOneShot(SoundClips[Random.Range(0, SoundClips.Length)], Volume);
            }
        }
        else
        {
            ObjectPool.PlaySound(SoundClips[Random.Range(0, SoundClips.Length)], Volume);
        }
    }
}
