// Stand-in for the Path Creator asset: PathCreator, the component that holds a BezierPath and its VertexPath.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathCreation
{
    /// <summary>
    /// Holds a BezierPath (anchor points in this object's local space) and gives its VertexPath in world
    /// space, made on demand and made again when the bezier path is set or changed, or the transform moved.
    /// </summary>
    public class PathCreator : MonoBehaviour
    {
        private BezierPath bezier;

        [NonSerialized] private VertexPath cached;
        [NonSerialized] private BezierPath cachedBezier;
        [NonSerialized] private int cachedVersion;
        [NonSerialized] private Vector3 cachedPosition;
        [NonSerialized] private Quaternion cachedRotation;
        [NonSerialized] private Vector3 cachedScale;

        public BezierPath bezierPath
        {
            get
            {
                if (bezier == null)
                {
                    // None set yet: a short straight path along local x through the origin.
                    bezier = new BezierPath(new List<Vector3> { new Vector3(-1f, 0f, 0f), new Vector3(1f, 0f, 0f) }, false, PathSpace.xyz);
                }
                return bezier;
            }
            set
            {
                bezier = value;
                cached = null;
            }
        }

        public VertexPath path
        {
            get
            {
                BezierPath b = bezierPath;
                Transform t = transform;
                Vector3 position = t.position;
                Quaternion rotation = t.rotation;
                Vector3 scale = t.lossyScale;
                bool moved = cached == null || cachedBezier != b || cachedVersion != b.version
                    || position != cachedPosition || scale != cachedScale
                    || rotation.x != cachedRotation.x || rotation.y != cachedRotation.y
                    || rotation.z != cachedRotation.z || rotation.w != cachedRotation.w;
                if (moved)
                {
                    cached = new VertexPath(b, t);
                    cachedBezier = b;
                    cachedVersion = b.version;
                    cachedPosition = position;
                    cachedRotation = rotation;
                    cachedScale = scale;
                }
                return cached;
            }
        }
    }
}
