// Stand-in for the Unity engine: the physics step (bodies move, push-out from solid ground, trigger and collision messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        /// <summary>How close two boxes count as touching for contacts.</summary>
        private const float ContactSlop = 1e-3f;

        /// <summary>A contact seen in a step, with the bodies and kind it had then.</summary>
        private sealed class Pair
        {
            public Collider a, b;
            public Rigidbody bodyA, bodyB;
            public bool trigger;
        }

        /// <summary>An enabled collider of an active object and the body it belongs to (or null).</summary>
        private struct Entry
        {
            public Collider collider;
            public Rigidbody body;
        }

        /// <summary>The contacts of the last step, in the order they were found.</summary>
        private static readonly List<Pair> pairs = new List<Pair>();

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in Object.FindAll<Rigidbody>())
                if (body) body.Integrate(dt);

            var entries = new List<Entry>();
            foreach (Collider c in Object.FindAll<Collider>())
                if (c.enabled) entries.Add(new Entry { collider = c, body = c.GetComponentInParent<Rigidbody>() });

            PushOut(entries);
            Contacts(entries);
        }

        /// <summary>
        /// A dynamic body's solid collider overlapping a solid collider with no body or a kinematic one
        /// is moved out along the axis of least overlap and loses its velocity into that surface.
        /// </summary>
        private static void PushOut(List<Entry> entries)
        {
            foreach (Entry e in entries)
            {
                if (e.body == null || e.body.isKinematic || e.collider.isTrigger) continue;
                foreach (Entry s in entries)
                {
                    if (s.collider.isTrigger || (s.body != null && !s.body.isKinematic)) continue;
                    if (IsIgnored(e.collider, s.collider)) continue;
                    e.collider.GetBox(out Vector3 minA, out Vector3 maxA);
                    s.collider.GetBox(out Vector3 minB, out Vector3 maxB);

                    float best = float.PositiveInfinity;
                    int axis = -1;
                    float sign = 0f;
                    for (int i = 0; i < 3; i++)
                    {
                        float up = Axis(maxB, i) - Axis(minA, i);    // move A toward +axis by this
                        float down = Axis(maxA, i) - Axis(minB, i);  // move A toward -axis by this
                        if (up <= 0f || down <= 0f) { axis = -1; break; }
                        if (up < best) { best = up; axis = i; sign = 1f; }
                        if (down < best) { best = down; axis = i; sign = -1f; }
                    }
                    if (axis < 0) continue;

                    Vector3 n = AxisVector(axis, sign);
                    e.body.transform.position += n * best;
                    Vector3 v = e.body.velocity;
                    float into = Axis(v, axis) * sign;
                    if (into < 0f) e.body.velocity = v - n * Axis(v, axis) * sign;
                }
            }
        }

        /// <summary>Enter, Stay and Exit messages for every pair that overlaps or touches.</summary>
        private static void Contacts(List<Entry> entries)
        {
            var current = new List<Pair>();
            for (int i = 0; i < entries.Count; i++)
            {
                Entry a = entries[i];
                a.collider.GetBox(out Vector3 minA, out Vector3 maxA);
                for (int j = i + 1; j < entries.Count; j++)
                {
                    Entry b = entries[j];
                    if (a.body == null && b.body == null) continue;
                    if (a.body != null && ReferenceEquals(a.body, b.body)) continue;
                    if (IsIgnored(a.collider, b.collider)) continue;
                    b.collider.GetBox(out Vector3 minB, out Vector3 maxB);
                    if (minA.x > maxB.x + ContactSlop || minB.x > maxA.x + ContactSlop) continue;
                    if (minA.y > maxB.y + ContactSlop || minB.y > maxA.y + ContactSlop) continue;
                    if (minA.z > maxB.z + ContactSlop || minB.z > maxA.z + ContactSlop) continue;
                    current.Add(new Pair
                    {
                        a = a.collider, b = b.collider, bodyA = a.body, bodyB = b.body,
                        trigger = a.collider.isTrigger || b.collider.isTrigger
                    });
                }
            }

            var previous = new List<Pair>(pairs);
            pairs.Clear();
            pairs.AddRange(current);

            foreach (Pair p in current)
            {
                Pair before = previous.Find(q => Same(p, q));
                if (before != null) Send(p, p.trigger ? "OnTriggerStay" : "OnCollisionStay");
                else Send(p, p.trigger ? "OnTriggerEnter" : "OnCollisionEnter");
            }
            foreach (Pair q in previous)
                if (!current.Exists(p => Same(p, q))) Send(q, q.trigger ? "OnTriggerExit" : "OnCollisionExit");
        }

        private static bool Same(Pair p, Pair q)
        {
            return (ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b)) || (ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a));
        }

        private static void Send(Pair p, string message)
        {
            SendSide(p.a, p.bodyA, p.b, message, p.trigger);
            SendSide(p.b, p.bodyB, p.a, message, p.trigger);
        }

        /// <summary>To the collider's object, and to its body's object when that is another one (a parent).</summary>
        private static void SendSide(Collider self, Rigidbody selfBody, Collider other, string message, bool trigger)
        {
            if (!self) return;
            object arg = trigger ? other : new Collision { collider = other };
            Deliver(self.gameObject, message, arg);
            if (selfBody && !ReferenceEquals(selfBody.gameObject, self.gameObject)) Deliver(selfBody.gameObject, message, arg);
        }

        private static void Deliver(GameObject go, string message, object arg)
        {
            if (go && go.activeInHierarchy) go.Message(message, arg);
        }
    }
}
