// Stand-in for the Unity engine: Collider, BoxCollider and CapsuleCollider, each taken as its world axis-aligned box.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The world axis-aligned box of the shape.</summary>
        public Bounds bounds
        {
            get
            {
                GetBox(out Vector3 min, out Vector3 max);
                return new Bounds { extents = (max - min) * 0.5f };
            }
        }

        /// <summary>Local centre and local size of the shape's box, before the transform.</summary>
        internal abstract void LocalBox(out Vector3 center, out Vector3 size);

        internal void GetBox(out Vector3 min, out Vector3 max)
        {
            LocalBox(out Vector3 localCenter, out Vector3 localSize);
            Vector3 c = transform.TransformPoint(localCenter);
            Vector3 s = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(localSize.x * s.x), Math.Abs(localSize.y * s.y), Math.Abs(localSize.z * s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
        }
    }

    /// <summary>Height along Y, never less than the diameter.</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = Vector3.zero;
            s = new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
        }
    }
}
