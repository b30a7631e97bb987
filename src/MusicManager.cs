/*
 * Controls the music. IntroMusic loops the intro clip. Once GameManager reports that a session has
 * started, the intro stops and sessionTracks play one after another, wrapping back to the first.
 * While the player is dead, the main source fades out and the death source fades in.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager current;
    Player playerInf;

    public AudioSource aSrc;
    public AudioClip[] sessionTracks = new AudioClip[1];
    public AudioSource deathASRC;
    public float Volume = 1;

    [Header("Audio")]
    public AudioClip IntroTrack;

    public bool playOnAwake;
    bool beginShuffle;
    int currentTrack;

    void Awake()
    {
        current = this;

        //Set
        deathASRC.volume = 0;
    }

    void Start()
    {
        if(playOnAwake)
        {
            aSrc.playOnAwake = true;
        }   

        playerInf = Player.current;
    }
    
    public void IntroMusic()
    {
        aSrc.clip = IntroTrack;
        aSrc.loop = true;
        aSrc.Play();
    }

    void Update()
    {
        if(playerInf.isDead)
        {
            // Falls by 0.4 per second, so full volume reaches silence in 2.5 s.
            aSrc.volume -= 0.4f * Time.deltaTime;

            if(deathASRC.volume < 1)
            {
                // Rises by 0.015 per second, taking about 67 s to go from 0 to 1.
                deathASRC.volume += 0.015f * Time.deltaTime;
            }
        }

        // beginShuffle makes sure only one track is started at a time while the session is
        // running.
        if(GameManager.instance.gameSessionStarted && !beginShuffle)
        {
            //DownMusic
            aSrc.Stop();
            aSrc.loop = false;

            aSrc.PlayOneShot (sessionTracks[currentTrack], Volume);
            beginShuffle = true;
        }

        // When the current track ends, the index moves on and beginShuffle is cleared, so the
        // block above starts the next track. With three tracks the order is 0, 1, 2, 0.
        if(beginShuffle && aSrc.isPlaying == false)
        {
            if(currentTrack >= sessionTracks.Length - 1)
            {
                currentTrack = 0;
            }
            else
            {
                currentTrack++;
            }
            beginShuffle = false;
        }
    }


}
