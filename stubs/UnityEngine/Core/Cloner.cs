// Stand-in for the Unity engine: Instantiate's copy of an object hierarchy and of its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            EngineLoop.holdAwake++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map, made);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy.transform.SetParent(parent, false);
                copy.transform.localScale = source.transform.localScale;
                copy.transform.position = position ?? (parent == null ? source.transform.position : parent.TransformPoint(source.transform.localPosition));
                copy.transform.rotation = rotation ?? (parent == null ? source.transform.rotation : parent.rotation * source.transform.localRotation);
                foreach (Object o in map.Values) if (o is Component c) c.OnAdded();
            }
            finally { EngineLoop.holdAwake--; }
            if (EngineLoop.holdAwake == 0) foreach (GameObject go in made) go.Refresh(false);
            return original is Component ? map[original] : copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            made.Add(copy);
            if (!source.activeSelf) copy.SetActive(false);
            if (source.transform is RectTransform) copy.transform.BecomeRect();
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map, made).transform.SetParent(t, false);
            return copy;
        }

        private static bool IsStandIn(Type type)
        {
            return type.Namespace != null && (type.Namespace.StartsWith("UnityEngine") || type.Namespace.StartsWith("PathCreation"));
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            Type stop = from is MonoBehaviour && !IsStandIn(from.GetType()) ? typeof(MonoBehaviour) : typeof(Behaviour);
            for (Type t = from.GetType(); t != null && t != stop && t != typeof(Component); t = t.BaseType)
                CopyDeclared(t, from, to, map, IsStandIn(t), 0);
        }

        private static void CopyDeclared(Type t, object from, object to, Dictionary<Object, Object> map, bool all, int depth)
        {
            foreach (FieldInfo f in t.GetFields(Declared))
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                if (!all && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map, all, depth));
            }
        }

        private static bool Serializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return !IsCollection(type.GetElementType()) && Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return !IsCollection(type.GetGenericArguments()[0]) && Serializable(type.GetGenericArguments()[0]);
            if (type.IsValueType && IsStandIn(type)) return true;
            return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
        }

        private static bool IsCollection(Type type) { return type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

        private static object CopyValue(object value, Dictionary<Object, Object> map, bool all, int depth)
        {
            // A null field of a custom [Serializable] class stays null in the copy in this stub,
            // while Unity's serializer gives such a field a new default instance.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            // Structs are copied whole here, private and [NonSerialized] fields included, while
            // Unity copies a serializable struct field by field and leaves its unserialized fields
            // at their defaults.
            if (type.IsValueType || value is string) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, all, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, all, depth));
                return list;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || depth > 7 || IsStandIn(type) && all) return value;
            object instance = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) CopyDeclared(t, value, instance, map, all, depth + 1);
            return instance;
        }

        /// <summary>A copy of an asset (a ScriptableObject or other plain asset) with its fields.</summary>
        private static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
                CopyDeclared(t, original, copy, new Dictionary<Object, Object>(), IsStandIn(t), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
