// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField.transformField; } }
        public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
        public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

        /// <summary>Called right after the component is attached to its object.</summary>
        internal virtual void OnAdded() { }

        public bool CompareTag(string t) { return gameObjectField.CompareTag(t); }
        public T GetComponent<T>() where T : class { return gameObjectField.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObjectField.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() where T : class { return gameObjectField.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObjectField.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName, null); }
    }

    public class Behaviour : Component
    {
        private bool enabledField = true;
        internal bool enabledState;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                gameObject.Refresh(false);
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && gameObject.activeInHierarchy; } }

        /// <summary>Called when the behaviour becomes enabled and active, where a script gets OnEnable.</summary>
        internal virtual void OnEnabled() { }
    }

    /// <summary>Per-frame hook for the stand-in's own components (audio, animators, particles, nav agents).</summary>
    internal interface IEngineAdvance
    {
        void Advance();
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal int yieldFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakened, started;
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            methodCache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the named method if this behaviour has it; returns its result through the out value.</summary>
        internal bool CallMessage(string method, object arg) { return CallMessage(method, arg, out object _); }

        internal bool CallMessage(string method, object arg, out object result)
        {
            result = null;
            MethodInfo m = FindMethod(GetType(), method);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try { result = m.Invoke(this, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!gameObject.activeInHierarchy) return EngineLoop.StartRoutine(this, null, methodName);
            // A method that is missing, or that returns no IEnumerator, gives an already finished
            // coroutine here with nothing logged; Unity logs an error that the coroutine couldn't
            // be started.
            CallMessage(methodName, value, out object routine);
            return EngineLoop.StartRoutine(this, routine as IEnumerator, methodName);
        }

        public void StopCoroutine(string methodName) { EngineLoop.routines.ForEach(c => { if (c.owner == this && c.methodName == methodName) c.done = true; }); }
        public void StopAllCoroutines() { EngineLoop.routines.ForEach(c => { if (c.owner == this) c.done = true; }); }

        public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1f }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate }); }
        public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }
}
