// Stand-in for the Unity engine: the frame loop (Start, FixedUpdate and physics, Update, coroutines, Invoke,
// LateUpdate, destroy, scene load), Time and Debug. EngineLoop is the host's handle; the game never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame moves time on by this fixed amount, while Unity measures the real time
        /// between frames.
        /// </summary>
        public static float frameTime = 1f / 60f;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static int holdAwake;
        internal static int frameCount;
        private static float fixedAccumulator;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        public static void Frame()
        {
            frameCount++;
            Time.unscaledDeltaTime = frameTime;
            Time.unscaledTime += frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            StartPass();
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // The number of fixed steps per frame has no cap here. With a frameTime of 1, fifty
            // FixedUpdate and physics steps run in one frame. Unity limits a frame's time through
            // its maximum allowed timestep, one third of a second by default.
            while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = frameDelta;

            Each("Update");
            RunRoutines();
            RunInvokes();
            foreach (IEngineAdvance a in Object.FindAll<IEngineAdvance>())
                if (!(a is Behaviour b) || b.enabled) a.Advance();
            Each("LateUpdate");

            DestroyDue();
            SceneManager.LoadPending();
            DestroyDue();
            Input.EndFrame();
        }

        private static bool Runs(MonoBehaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void StartPass()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.started || !Runs(b) || b.gameObject.destroyAt >= 0 && b.gameObject.destroyAt <= Time.time) continue;
                    b.started = any = true;
                    b.CallMessage("Start", null, out object result);
                    if (result is IEnumerator routine) StartRoutine(b, routine, null);
                }
            }
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runs(b)) b.CallMessage(message, null);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = name };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the routine to its next yield and records what it waits on.</summary>
        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext()) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) y = new WaitUntilTime { scaled = true, until = Time.time + w.seconds };
                else if (y is WaitForSecondsRealtime r) y = new WaitUntilTime { until = Time.unscaledTime + r.seconds };
                // Any other yielded value waits one frame here and resumes after the next frame's
                // Update. Unity resumes WaitForFixedUpdate after the fixed step and
                // WaitForEndOfFrame after rendering.
                c.waitingOn = y;
                c.yieldFrame = frameCount;
                return;
            }
        }

        private class WaitUntilTime { public bool scaled; public float until; }

        private static void RunRoutines()
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done || c.yieldFrame >= frameCount) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.waitingOn is WaitUntilTime w && (w.scaled ? Time.time : Time.unscaledTime) < w.until - 1e-5f) continue;
                if (c.waitingOn is Coroutine inner && !inner.done) continue;
                if (c.waitingOn is AsyncOperation op && !op.isDone) continue;
                Step(c);
            }
            routines.RemoveAll(c => c.done);
        }

        internal static void StopRoutinesOf(GameObject go)
        {
            foreach (Coroutine c in routines)
                if (!c.owner || c.owner.gameObject == go || !c.owner.gameObject.activeInHierarchy) c.done = true;
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!i.owner) { invokes.Remove(i); continue; }
                if (Time.time < i.due - 1e-5f) continue;
                if (i.rate < 0) invokes.Remove(i);
                else i.due += Mathf.Max(i.rate, 1e-4f);
                i.owner.CallMessage(i.method, null);
            }
        }

        private static void DestroyDue()
        {
            foreach (Object o in pendingDestroy.ToArray())
            {
                if (o.destroyed) { pendingDestroy.Remove(o); continue; }
                if (o.destroyAt > Time.time + 1e-5f) continue;
                pendingDestroy.Remove(o);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Component c in go.components.ToArray()) Release(c);
                foreach (Transform child in go.transformField.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) c.destroyed = true;
                go.transformField.parent?.children.Remove(go.transformField);
                go.destroyed = true;
                GameObject.all.Remove(go);
            }
            else if (o is Component comp)
            {
                Release(comp);
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else o.destroyed = true;
        }

        /// <summary>OnDisable and OnDestroy of a behaviour about to be destroyed; its routines end.</summary>
        private static void Release(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledState) { mb.enabledState = false; mb.CallMessage("OnDisable", null); }
                if (mb.awakened) mb.CallMessage("OnDestroy", null);
                behaviours.Remove(mb);
                foreach (Coroutine r in routines) if (r.owner == mb) r.done = true;
            }
        }

        /// <summary>Destroys every object and clears all static state, for a clean start.</summary>
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && GameObject.all.Count > 0; pass++)
                foreach (GameObject go in GameObject.all.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            GameObject.all.Clear();
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            holdAwake = 0;
            frameCount = 0;
            fixedAccumulator = 0;
            Time.ResetState();
            SceneManager.ResetState();
            Resources.ResetState();
            Debug.lines.Clear();
            Physics.ResetState();
            Input.ResetState();
            Application.ResetState();
            AudioSource.ResetState();
            Random.ResetState();
            RenderSettings.ResetState();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Scripts can read unscaledTime and fixedDeltaTime in Unity, and can set fixedDeltaTime.
        /// In this stub only the engine code can reach them.
        /// </summary>
        internal static float unscaledTime { get; set; }
        internal static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;

        internal static void ResetState()
        {
            time = deltaTime = unscaledDeltaTime = unscaledTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        internal static readonly List<string> lines = new List<string>();

        public static void Log(object message) { Write(message); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        /// <summary>
        /// LogError is public in Unity, while here only the engine code itself can call it.
        /// </summary>
        internal static void LogError(object message) { Write("Error: " + message); }

        private static void Write(string line)
        {
            lines.Add(line);
            Console.WriteLine(line);
        }

        private static void Write(object message) { Write(message == null ? "Null" : message.ToString()); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
}
