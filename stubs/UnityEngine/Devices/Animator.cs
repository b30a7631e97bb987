// Stand-in for the Unity engine: Animator (parameters, the state last played, animation events), AnimationClip, AnimatorClipInfo.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A clip is only a name and a length in seconds.</summary>
    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    /// <summary>
    /// No state machine runs: the animator keeps its parameters, the state last played, and the animation
    /// events of its clips (AddEvent). A SetTrigger of an event's parameter, or a SetBool turning it true,
    /// queues the event's function; the animator pass of that frame sends it to the animator's object.
    /// </summary>
    public class Animator : Behaviour, IEngineAdvance
    {
        public float speed = 1f;

        // Settings (copied on Instantiate): the state played, the clips' events as parameter -> function.
        private string stateName;
        private List<string> eventParameters = new List<string>();
        private List<string> eventFunctions = new List<string>();

        [NonSerialized] private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] private Dictionary<string, int> integers = new Dictionary<string, int>();
        [NonSerialized] private Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] private List<string> queued = new List<string>();

        /// <summary>Host-only: an animation event; see the class summary.</summary>
        public void AddEvent(string parameter, string function)
        {
            eventParameters.Add(parameter);
            eventFunctions.Add(function);
        }

        public void SetTrigger(string name) { Fire(name); }

        public void SetBool(string name, bool value)
        {
            bool before = GetBool(name);
            bools[name] = value;
            if (value && !before) Fire(name);
        }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        public void SetInteger(string name, int value) { integers[name] = value; }

        public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }

        public void Play(string stateName) { this.stateName = stateName; }

        /// <summary>One entry whose clip is named after the state last played; none before Play.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (stateName == null) return new AnimatorClipInfo[0];
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = stateName }, weight = 1f } };
        }

        private void Fire(string parameter)
        {
            if (!isActiveAndEnabled) return;
            for (int i = 0; i < eventParameters.Count; i++)
                if (eventParameters[i] == parameter) queued.Add(eventFunctions[i]);
        }

        void IEngineAdvance.Advance()
        {
            if (queued.Count == 0) return;
            string[] due = queued.ToArray();
            queued.Clear();
            foreach (string function in due) gameObject.Message(function, null);
        }
    }
}
