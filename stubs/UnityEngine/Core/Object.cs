// Stand-in for the Unity engine: Object, the base of every engine object; null semantics, destroy and find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;
        internal float destroyAt = -1f;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>
        /// Unlike Unity, which logs a warning and keeps nothing when the object is not a root, this
        /// stub marks the whole hierarchy of the object's root to be kept on load.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            float due = Time.time + t;
            if (obj.destroyAt < 0f || due < obj.destroyAt) obj.destroyAt = due;
            if (!EngineLoop.pendingDestroy.Contains(obj)) EngineLoop.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!go) return;
            go.transform.root.gameObject.keptOnLoad = true;
        }

        /// <summary>
        /// This stub searches only components and returns the first one in creation order, whereas
        /// Unity makes no promise about which match it returns.
        /// </summary>
        public static T FindObjectOfType<T>() where T : class
        {
            List<T> all = FindAll<T>();
            return all.Count > 0 ? all[0] : null;
        }

        /// <summary>Every live component of type T on objects that are active in the hierarchy, in creation order.</summary>
        internal static List<T> FindAll<T>() where T : class
        {
            var found = new List<T>();
            foreach (GameObject go in GameObject.all)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed) found.Add(t);
            }
            return found;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, position, rotation, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, position, rotation, parent); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, null, null, parent); }
    }

    /// <summary>An asset made in code: CreateInstance gives a fresh one.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T { name = typeof(T).Name }; }
    }
}
