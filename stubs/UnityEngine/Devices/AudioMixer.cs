// Stand-in for the Unity engine: AudioMixer and AudioMixerGroup (assets that only keep values).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    /// <summary>A mixer asset: SetFloat keeps a value under its name, GetFloat reads it back.</summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }

    /// <summary>A group of a mixer; plain data.</summary>
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
