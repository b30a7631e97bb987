// Stand-in for the Path Creator asset: BezierPath, cubic Bezier segments through anchor points with automatic control points.
using System.Collections.Generic;
using UnityEngine;

namespace PathCreation
{
    /// <summary>
    /// Anchor points (in the PathCreator's local space) joined by cubic Bezier segments, one between
    /// consecutive anchors (and last to first when closed). Control points are set automatically.
    /// </summary>
    public class BezierPath
    {
        internal readonly List<Vector3> anchors = new List<Vector3>();
        internal readonly bool isClosed;
        internal readonly PathSpace space;

        // Bumped whenever a setting changes, so a PathCreator knows to rebuild its VertexPath.
        internal int version;

        private float globalNormalsAngle;
        private float autoControlLength = 0.3f;

        public BezierPath(IEnumerable<Vector3> points, bool isClosed = false, PathSpace space = PathSpace.xyz)
        {
            this.isClosed = isClosed;
            this.space = space;
            foreach (Vector3 p in points)
            {
                if (space == PathSpace.xy)
                {
                    anchors.Add(new Vector3(p.x, p.y, 0f));
                }
                else if (space == PathSpace.xz)
                {
                    anchors.Add(new Vector3(p.x, 0f, p.z));
                }
                else
                {
                    anchors.Add(p);
                }
            }
        }

        /// <summary>Roll (degrees) of the path's normals about its tangent.</summary>
        public float GlobalNormalsAngle
        {
            get { return globalNormalsAngle; }
            set { globalNormalsAngle = value; version++; }
        }

        /// <summary>Length of each automatic control arm, as a fraction of the distance to the neighbour anchor.</summary>
        public float AutoControlLength
        {
            get { return autoControlLength; }
            set { autoControlLength = value; version++; }
        }

        internal int NumSegments
        {
            get
            {
                int n = anchors.Count;
                if (n < 2)
                {
                    return 0;
                }
                return isClosed ? n : n - 1;
            }
        }

        /// <summary>
        /// The four points of each segment: [a0, c0, c1, a1] per segment, in local space.
        /// </summary>
        internal Vector3[][] Segments()
        {
            int n = anchors.Count;
            int segs = NumSegments;
            // For each anchor: the control before it (toward the previous anchor) and after it (toward the next).
            Vector3[] before = new Vector3[n];
            Vector3[] after = new Vector3[n];
            bool[] isEnd = new bool[n];

            for (int i = 0; i < n; i++)
            {
                Vector3 a = anchors[i];
                bool hasPrev = isClosed || i > 0;
                bool hasNext = isClosed || i < n - 1;
                if (!hasPrev || !hasNext)
                {
                    isEnd[i] = true;
                    before[i] = a;
                    after[i] = a;
                    continue;
                }
                Vector3 prev = anchors[(i - 1 + n) % n];
                Vector3 next = anchors[(i + 1) % n];
                Vector3 dir = next - prev;
                if (dir.magnitude < 1e-6f)
                {
                    dir = next - a;
                }
                dir = dir.magnitude < 1e-6f ? Vector3.zero : dir.normalized;
                before[i] = a - dir * (autoControlLength * Vector3.Distance(a, prev));
                after[i] = a + dir * (autoControlLength * Vector3.Distance(a, next));
            }

            // Open ends: the end anchor's control points toward its neighbour's near control
            // (or the neighbour itself when that is an end too).
            if (!isClosed && n >= 2)
            {
                Vector3 first = anchors[0];
                Vector3 target = isEnd[1] ? anchors[1] : before[1];
                after[0] = first + Toward(first, target) * (autoControlLength * Vector3.Distance(first, anchors[1]));

                Vector3 last = anchors[n - 1];
                target = isEnd[n - 2] ? anchors[n - 2] : after[n - 2];
                before[n - 1] = last + Toward(last, target) * (autoControlLength * Vector3.Distance(last, anchors[n - 2]));
            }

            Vector3[][] result = new Vector3[segs][];
            for (int s = 0; s < segs; s++)
            {
                int j = (s + 1) % n;
                result[s] = new Vector3[] { anchors[s], after[s], before[j], anchors[j] };
            }
            return result;
        }

        private static Vector3 Toward(Vector3 from, Vector3 to)
        {
            Vector3 d = to - from;
            return d.magnitude < 1e-6f ? Vector3.zero : d.normalized;
        }
    }
}
