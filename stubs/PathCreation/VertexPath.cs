// Stand-in for the Path Creator asset: VertexPath, a BezierPath sampled evenly and measured, in world space.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathCreation
{
    /// <summary>
    /// A BezierPath sampled finely, in the world space of the transform it was made for. Answers the
    /// point and rotation at a distance along it.
    /// </summary>
    public class VertexPath
    {
        // Largest spacing between samples, in world units (before the arc-length interpolation).
        private const float SampleSpacing = 0.01f;
        private const int MaxStepsPerSegment = 20000;

        private readonly List<Vector3> points = new List<Vector3>();        // world space
        private readonly List<Vector3> localTangents = new List<Vector3>(); // local space, unit length
        private readonly List<float> distances = new List<float>();         // world distance from the start
        private readonly float normalsAngle;
        private readonly Quaternion worldRotation;
        private readonly float totalLength;

        internal VertexPath(BezierPath bezier, Transform space)
        {
            normalsAngle = bezier.GlobalNormalsAngle;
            worldRotation = space.rotation;

            Vector3[][] segments = bezier.Segments();
            if (segments.Length == 0)
            {
                Vector3 only = bezier.anchors.Count > 0 ? bezier.anchors[0] : Vector3.zero;
                points.Add(space.TransformPoint(only));
                localTangents.Add(Vector3.forward);
                distances.Add(0f);
                totalLength = 0f;
                return;
            }

            for (int s = 0; s < segments.Length; s++)
            {
                Vector3[] c = segments[s];
                float polygon = 0f;
                for (int k = 0; k < 3; k++)
                {
                    polygon += Vector3.Distance(space.TransformPoint(c[k]), space.TransformPoint(c[k + 1]));
                }
                int steps = Math.Clamp((int)Math.Ceiling(polygon / SampleSpacing), 8, MaxStepsPerSegment);
                // Each segment after the first starts where the previous one ended: skip that duplicate.
                for (int i = s == 0 ? 0 : 1; i <= steps; i++)
                {
                    float t = (float)i / steps;
                    Vector3 local = Evaluate(c, t);
                    Vector3 world = space.TransformPoint(local);
                    float d = points.Count == 0 ? 0f : distances[distances.Count - 1] + Vector3.Distance(points[points.Count - 1], world);
                    points.Add(world);
                    distances.Add(d);
                    localTangents.Add(Derivative(c, t));
                }
            }
            totalLength = distances[distances.Count - 1];

            // Unit tangents; where the derivative vanishes (control point on its anchor) use the
            // direction between neighbouring samples instead.
            for (int i = 0; i < localTangents.Count; i++)
            {
                Vector3 tan = localTangents[i];
                if (tan.magnitude < 1e-6f)
                {
                    int a = Math.Max(i - 1, 0);
                    int b = Math.Min(i + 1, points.Count - 1);
                    tan = space.InverseTransformPoint(points[b]) - space.InverseTransformPoint(points[a]);
                }
                localTangents[i] = tan.magnitude < 1e-9f ? Vector3.forward : tan.normalized;
            }
        }

        /// <summary>Length of the path in world units.</summary>
        public float length
        {
            get { return totalLength; }
        }

        public Vector3 GetPointAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            float f;
            int i = Locate(dst, endOfPathInstruction, out f);
            if (i + 1 >= points.Count)
            {
                return points[i];
            }
            return Vector3.Lerp(points[i], points[i + 1], f);
        }

        public Quaternion GetRotationAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            float f;
            int i = Locate(dst, endOfPathInstruction, out f);
            Vector3 tangent = localTangents[i];
            if (i + 1 < points.Count)
            {
                Vector3 mixed = Vector3.Lerp(localTangents[i], localTangents[i + 1], f);
                if (mixed.magnitude > 1e-6f)
                {
                    tangent = mixed.normalized;
                }
            }
            Vector3 normal = Normal(tangent);
            return worldRotation * Quaternion.LookRotation(tangent, normal);
        }

        // The distance mapped onto 0..length by the instruction, then the sample index before it and the
        // fraction toward the next sample.
        private int Locate(float dst, EndOfPathInstruction instruction, out float fraction)
        {
            float len = totalLength;
            float d = dst;
            if (len <= 0f)
            {
                d = 0f;
            }
            else if (instruction == EndOfPathInstruction.Stop)
            {
                d = Math.Clamp(d, 0f, len);
            }
            else if (instruction == EndOfPathInstruction.Loop)
            {
                // Exactly the length stays the end point; beyond either end wraps around.
                if (d < 0f || d > len)
                {
                    d %= len;
                    if (d < 0f)
                    {
                        d += len;
                    }
                }
            }
            else
            {
                // Reverse: ping-pong between the ends.
                float period = 2f * len;
                d %= period;
                if (d < 0f)
                {
                    d += period;
                }
                if (d > len)
                {
                    d = period - d;
                }
            }

            int lo = 0;
            int hi = distances.Count - 1;
            if (hi == 0)
            {
                fraction = 0f;
                return 0;
            }
            // Largest lo with distances[lo] <= d, kept below the last index.
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (distances[mid] <= d)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }
            float span = distances[lo + 1] - distances[lo];
            fraction = span > 0f ? Math.Clamp((d - distances[lo]) / span, 0f, 1f) : 0f;
            return lo;
        }

        // Up (or a perpendicular fallback when the tangent is vertical) made perpendicular to the
        // tangent, then rolled about the tangent by the normals angle.
        private Vector3 Normal(Vector3 tangent)
        {
            Vector3 up = Vector3.up;
            Vector3 n0 = up - tangent * Vector3.Dot(up, tangent);
            if (n0.magnitude < 1e-4f)
            {
                Vector3 fallback = Vector3.forward;
                n0 = fallback - tangent * Vector3.Dot(fallback, tangent);
            }
            n0 = n0.normalized;
            float rad = normalsAngle * (float)Math.PI / 180f;
            return n0 * (float)Math.Cos(rad) + Vector3.Cross(tangent, n0) * (float)Math.Sin(rad);
        }

        private static Vector3 Evaluate(Vector3[] c, float t)
        {
            float u = 1f - t;
            return c[0] * (u * u * u) + c[1] * (3f * u * u * t) + c[2] * (3f * u * t * t) + c[3] * (t * t * t);
        }

        private static Vector3 Derivative(Vector3[] c, float t)
        {
            float u = 1f - t;
            return (c[1] - c[0]) * (3f * u * u) + (c[2] - c[1]) * (6f * u * t) + (c[3] - c[2]) * (3f * t * t);
        }
    }
}
