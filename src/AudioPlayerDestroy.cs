using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Returns a pooled audio player to the pool once its sound has finished.
/// </summary>
public class AudioPlayerDestroy : MonoBehaviour
{
    private AudioSource m_aud;

    // Start is called before the first frame update
    void Start()
    {
        m_aud = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_aud.isPlaying) {

            // Resets to 2D so a later non-positional PlaySound is not left spatialized.
            m_aud.spatialBlend = 0;
            ObjectPool.Remove(gameObject);
        }
    }
}
