// Stand-in for the Unity engine: Physics (gravity, ray and sphere casts, linecast, overlap, IgnoreCollision) over collider boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>Collider pairs told to ignore each other (by reference, either order).</summary>
        private static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(new PairComparer());

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) ignored.Add((collider1, collider2)); else ignored.Remove((collider1, collider2));
        }

        internal static bool IsIgnored(Collider a, Collider b) { return ignored.Contains((a, b)); }

        internal static void ResetState()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            ignored.Clear();
            pairs.Clear();
        }

        // ---- Queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            return Raycast(origin, direction, out RaycastHit _, maxDistance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return First(Cast(origin, 0f, direction, maxDistance, false), out hitInfo);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return First(Cast(origin, radius, direction, maxDistance, false), out hitInfo);
        }

        /// <summary>Every collider along the sweep, nearest first; those overlapping the start come at distance 0.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            // Unity leaves these hits unordered; here they are sorted.
            return Cast(origin, radius, direction, maxDistance, true).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            Vector3 d = end - start;
            return First(Cast(start, 0f, d, d.magnitude, false), out hitInfo);
        }

        /// <summary>Colliders whose box has its closest point within radius of center.</summary>
        public static Collider[] OverlapSphere(Vector3 center, float radius)
        {
            var found = new List<Collider>();
            foreach (Collider c in Object.FindAll<Collider>())
            {
                if (!c.enabled) continue;
                c.GetBox(out Vector3 min, out Vector3 max);
                Vector3 d = ClosestPoint(min, max, center) - center;
                if (d.x * d.x + d.y * d.y + d.z * d.z <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        private static bool First(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        /// <summary>
        /// A ray (radius 0) or a sphere swept against every enabled collider's box inflated by radius,
        /// sorted by distance. A box whose inflated form holds the origin is skipped, or given at
        /// distance 0 when includeInside.
        /// </summary>
        private static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, bool includeInside)
        {
            var hits = new List<RaycastHit>();
            float length = direction.magnitude;
            if (length < 1e-12f) return hits;
            Vector3 dir = direction / length;
            Vector3 grow = new Vector3(radius, radius, radius);

            // Each collider counts as its axis-aligned box, grown by the radius with square
            // corners. Unity tests the true shapes, so hits near edges come earlier here.
            foreach (Collider c in Object.FindAll<Collider>())
            {
                if (!c.enabled) continue;
                c.GetBox(out Vector3 min, out Vector3 max);
                if (!RayBox(origin, dir, min - grow, max + grow, out float tEnter, out float tExit, out Vector3 normal)) continue;
                if (tExit < 0f) continue;
                if (tEnter < 0f)
                {
                    if (!includeInside) continue;
                    // Unity sets the point of a start overlap to zero; this stub gives the box's
                    // closest point.
                    hits.Add(new RaycastHit { collider = c, distance = 0f, point = ClosestPoint(min, max, origin), normal = -dir });
                }
                else if (tEnter <= maxDistance)
                {
                    Vector3 at = origin + dir * tEnter;
                    hits.Add(new RaycastHit { collider = c, distance = tEnter, point = ClosestPoint(min, max, at), normal = normal });
                }
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        /// <summary>Slab method: where the line enters and leaves the box, and the normal of the face entered.</summary>
        private static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out float tExit, out Vector3 normal)
        {
            tEnter = float.NegativeInfinity;
            tExit = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(d, i), lo = Axis(min, i), hi = Axis(max, i);
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float sign = -1f;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1f; }
                if (t1 > tEnter) { tEnter = t1; normal = AxisVector(i, sign); }
                if (t2 < tExit) tExit = t2;
                if (tEnter > tExit) return false;
            }
            return true;
        }

        internal static Vector3 ClosestPoint(Vector3 min, Vector3 max, Vector3 p)
        {
            return new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
        }

        private static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        private static Vector3 AxisVector(int i, float sign)
        {
            return i == 0 ? new Vector3(sign, 0f, 0f) : i == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
        }

        /// <summary>Unordered pair of colliders compared by reference.</summary>
        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
            {
                return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2))
                    || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
            }
        }
    }
}
