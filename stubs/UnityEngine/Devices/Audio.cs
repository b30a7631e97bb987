// Stand-in for the Unity engine: AudioClip and AudioSource (nothing sounds; play time and a log of clips started).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>A clip is only a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        internal float length;

        private AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    /// <summary>
    /// Plays clips in unscaled time: Play starts the source's clip (looping while loop is set), PlayOneShot
    /// starts a clip alongside it (never looping). isPlaying is true while any of them has not run its length.
    /// With playOnAwake, a source plays its clip each time it is enabled (as it wakes, or its object activates).
    /// Every clip started is recorded in <see cref="log"/>, the stand-in's speakers.
    /// </summary>
    public class AudioSource : Behaviour, IEngineAdvance
    {
        private class Voice
        {
            public AudioClip clip;
            public float elapsed;
        }

        /// <summary>Host-only: every clip started, in order: game time, object name, clip name, volume.</summary>
        public static readonly List<(float time, string obj, string clip, float volume)> log
            = new List<(float time, string obj, string clip, float volume)>();

        private AudioClip clipField;
        private float volumeField = 1f;
        private float pitchField = 1f;
        public bool loop;
        public int priority = 128;
        public float spatialBlend;
        public bool spatialize;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;

        [NonSerialized] private Voice main;
        [NonSerialized] private List<Voice> oneShots = new List<Voice>();
        [NonSerialized] private bool paused;
        [NonSerialized] private int lastActiveFrame;

        internal override void OnEnabled() { if (playOnAwake) Play(); }

        /// <summary>Changing the clip stops the clip that Play started.</summary>
        public AudioClip clip
        {
            get { return clipField; }
            set { if (!ReferenceEquals(value, clipField)) main = null; clipField = value; }
        }

        public float volume { get { return volumeField; } set { volumeField = Math.Clamp(value, 0f, 1f); } }

        public float pitch { get { return pitchField; } set { pitchField = Math.Clamp(value, -3f, 3f); } }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                DropIfWasOff();
                return !paused && (main != null || oneShots.Count > 0);
            }
        }

        public void Play()
        {
            if (!CanPlay()) return;
            paused = false;
            main = null;
            if (clipField == null) return;
            main = Start(clipField, volumeField);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!CanPlay()) return;
            oneShots.Add(Start(clip, volumeField * volumeScale));
        }

        public void Stop()
        {
            main = null;
            oneShots.Clear();
            paused = false;
        }

        public void Pause() { paused = true; }

        public void UnPause() { paused = false; }

        private bool CanPlay()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            DropIfWasOff();
            lastActiveFrame = EngineLoop.frameCount;
            return true;
        }

        /// <summary>
        /// An active, enabled source advances every frame; one that missed a frame was disabled or inactive,
        /// which stops what it was playing.
        /// </summary>
        private void DropIfWasOff()
        {
            if (lastActiveFrame >= EngineLoop.frameCount - 1) return;
            main = null;
            oneShots.Clear();
            paused = false;
        }

        private Voice Start(AudioClip clip, float volume)
        {
            log.Add((Time.time, gameObject.name, clip.name, volume));
            return new Voice { clip = clip };
        }

        void IEngineAdvance.Advance()
        {
            DropIfWasOff();
            lastActiveFrame = EngineLoop.frameCount;
            if (paused) return;
            float dt = Time.unscaledDeltaTime;
            if (main != null)
            {
                main.elapsed += dt;
                if (main.elapsed >= main.clip.length - 1e-5f)
                {
                    if (!loop) main = null;
                    else if (main.clip.length > 0f) main.elapsed %= main.clip.length;
                }
            }
            foreach (Voice v in oneShots) v.elapsed += dt;
            oneShots.RemoveAll(v => v.elapsed >= v.clip.length - 1e-5f);
        }

        internal static void ResetState() { log.Clear(); }
    }
}
