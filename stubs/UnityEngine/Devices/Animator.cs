// Stand-in for the Unity engine: Animator (parameters, the state played, animation events), AnimationClip, AnimatorClipInfo.
// The host sets what the clips hold: a state's length and the state after it (AddState), and the clips' events (AddEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A clip is only a name.</summary>
    public class AnimationClip : Object { }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>
    /// No state machine runs: the animator keeps its parameters, the state played (which moves to its next state
    /// once it has played its length, see AddState) and the animation events of its clips (AddEvent). In the
    /// animator pass of a frame an event's function is sent to the animator's object when its trigger was set,
    /// or when its bool, judged once a frame, has turned true and again every length seconds while it stays
    /// true (the clip looping); an event given an integer parameter and value is sent only while that
    /// parameter has that value (it belongs to the state that value leads to).
    /// </summary>
    public class Animator : Behaviour, IEngineAdvance
    {
        public float speed = 1f;

        // Settings (copied on Instantiate): the state played, the states' lengths, the clips' events.
        private string stateName;
        private List<(string state, float length, string next)> states = new List<(string, float, string)>();
        private List<(string parameter, string function, float length, string integer, int value)> events
            = new List<(string, string, float, string, int)>();

        [NonSerialized] private float stateTime;
        [NonSerialized] private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] private Dictionary<string, int> integers = new Dictionary<string, int>();
        [NonSerialized] private List<string> triggers = new List<string>();
        // Per event of a bool judged true: the time since it was sent.
        [NonSerialized] private Dictionary<int, float> sentAgo = new Dictionary<int, float>();

        /// <summary>Host-only: an animation event; see the class summary.</summary>
        public void AddEvent(string parameter, string function, float length = 0f, string integer = null, int value = 0)
        {
            events.Add((parameter, function, length, integer, value));
        }

        /// <summary>Host-only: the length of a state (its clip's) and the state the animator is in after it.</summary>
        public void AddState(string state, float length, string next) { states.Add((state, length, next)); }

        public void SetTrigger(string name) { if (isActiveAndEnabled) triggers.Add(name); }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        public void SetInteger(string name, int value) { integers[name] = value; }

        public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }

        public void Play(string stateName)
        {
            this.stateName = stateName;
            stateTime = 0f;
        }

        /// <summary>One entry whose clip is named after the state the animator is in; none before Play.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (stateName == null) return new AnimatorClipInfo[0];
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = stateName } } };
        }

        void IEngineAdvance.Advance()
        {
            float dt = Time.deltaTime * speed;
            stateTime += dt;
            foreach (var s in states)
                if (s.state == stateName && stateTime >= s.length - 1e-5f) { Play(s.next); break; }
            var due = new List<string>();
            for (int i = 0; i < events.Count; i++)
            {
                var e = events[i];
                bool send = triggers.Contains(e.parameter);
                if (!GetBool(e.parameter)) sentAgo.Remove(i);
                else if (!sentAgo.TryGetValue(i, out float ago) || e.length > 0f && ago + dt >= e.length - 1e-5f)
                {
                    sentAgo[i] = 0f;
                    send = true;
                }
                else sentAgo[i] = ago + dt;
                if (send && (e.integer == null || GetInteger(e.integer) == e.value)) due.Add(e.function);
            }
            triggers.Clear();
            foreach (string function in due) gameObject.Message(function, null);
        }
    }
}
