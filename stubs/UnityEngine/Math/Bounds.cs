// Stand-in for the Unity engine: Bounds, an axis-aligned box.
namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 centerField;
        private Vector3 extentsField;

        public Bounds(Vector3 center, Vector3 size)
        {
            centerField = center;
            extentsField = size * 0.5f;
        }

        public Vector3 center { get { return centerField; } set { centerField = value; } }
        /// <summary>Half the size.</summary>
        public Vector3 extents { get { return extentsField; } set { extentsField = value; } }
        public Vector3 size { get { return extentsField * 2f; } set { extentsField = value * 0.5f; } }
        public Vector3 min { get { return centerField - extentsField; } }
        public Vector3 max { get { return centerField + extentsField; } }

        /// <summary>True when the boxes overlap or touch.</summary>
        public bool Intersects(Bounds other)
        {
            Vector3 a0 = min, a1 = max, b0 = other.min, b1 = other.max;
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }
    }
}
