/*
 * Serializable settings for one named audio clip, with inspector ranges for volume, pitch and
 * priority and an AudioSource field hidden from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;

    [Range(.1f, 3f)]
    public float pitch;

    [Range(0, 256)]
    public int priority;

    public bool loop;

    [HideInInspector]
    public AudioSource source;

}
