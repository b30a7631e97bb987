/*
 * Keeps one sound player that survives scene loads. It gives each configured Sound its own
 * AudioSource, and every source is routed to one mixer group. Other scripts reach it through the
 * static instance and start or stop sounds by name.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioMixerGroup aMixerGroup;
    public Sound[] sounds;
    private void Awake()
    {
        //Singleton Pattern:
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second copy destroys itself and returns before any sources are created, so only
            // the first instance owns AudioSources.
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            // Settings are copied once here, so later edits to a Sound's fields do not reach its
            // source.
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
            s.source.priority = s.priority;
            s.source.outputAudioMixerGroup = aMixerGroup;
        }
    }
    public void Play(string name)
    {
        // A linear search by name, where the first Sound whose name matches wins.
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return;
        }
        s.source.Play();
    }
    public void Stop(string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return;
        }
        s.source.Stop();
    }
    public void StopAllLoops()
    {
        foreach (Sound s in sounds)
        {
            if (s.loop)
            {
                s.source.Stop();
            }
        }
    }
}
