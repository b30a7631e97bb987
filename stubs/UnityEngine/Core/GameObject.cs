// Stand-in for the Unity engine: GameObject, its components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool keptOnLoad;
        private bool activeSelfField = true;

        public GameObject(string name)
        {
            this.name = name;
            transformField = new Transform();
            Attach(transformField);
            all.Add(this);
        }

        public Transform transform { get { return transformField; } }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get { return activeSelfField && !destroyed && (transformField.parent == null || transformField.parent.gameObject.activeInHierarchy); }
        }
        public GameObject gameObject { get { return this; } }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Refresh(true);
        }

        internal void Attach(Component c)
        {
            c.gameObjectField = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            if (NeedsRectTransform(type) && !(transformField is RectTransform)) transformField.BecomeRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            c.OnAdded();
            Refresh(false);
            return c;
        }

        private static bool NeedsRectTransform(Type type)
        {
            return type.Namespace == "UnityEngine.UI" || type.Name == "Canvas";
        }

        /// <summary>Runs Awake, OnEnable and OnDisable on this object's behaviours (and its children's when deep)
        /// to match what is active now.</summary>
        internal void Refresh(bool deep)
        {
            if (destroyed || EngineLoop.holdAwake > 0) return;
            bool active = activeInHierarchy;
            if (!active) EngineLoop.StopRoutinesOf(this);
            foreach (Component c in components.ToArray())
            {
                if (!(c is Behaviour b) || c.destroyed) continue;
                // Read afresh: an Awake may have deactivated the object (then no OnEnable, as in Unity).
                if (activeInHierarchy && b is MonoBehaviour mb && !mb.awakened)
                {
                    mb.awakened = true;
                    mb.CallMessage("Awake", null);
                }
                bool want = activeInHierarchy && b.enabled;
                if (want != b.enabledState && !c.destroyed)
                {
                    b.enabledState = want;
                    if (b is MonoBehaviour m) m.CallMessage(want ? "OnEnable" : "OnDisable", null);
                    else if (want) b.OnEnabled();
                }
            }
            if (deep)
                foreach (Transform child in transformField.children.ToArray()) child.gameObject.Refresh(true);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            // The object's own component is returned even when the object is inactive. Unity's
            // default returns only components found on active objects, so it would give null here.
            if (GetComponent<T>() is T own) return own;
            foreach (Transform child in transformField.children)
                if (child.gameObject.activeInHierarchy && child.gameObject.GetComponentInChildren<T>() is T found) return found;
            return null;
        }

        public T GetComponentInParent<T>() where T : class
        {
            // Inactive parents are searched here as well. Unity's default returns only components
            // on active objects.
            for (Transform t = transformField; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var list = new List<T>();
            Collect(list, true);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool root) where T : class
        {
            if (!root && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in transformField.children) child.gameObject.Collect(list, false);
        }

        internal void SendMessage(string methodName, object value)
        {
            if (!Message(methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Calls the method on every behaviour of this object that has it; true when one had it.</summary>
        internal bool Message(string method, object arg)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed && mb.CallMessage(method, arg)) any = true;
            return any;
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in all.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transformField;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }
    }
}
