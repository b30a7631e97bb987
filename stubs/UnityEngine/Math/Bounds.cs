// Stand-in for the Unity engine: Bounds, an axis-aligned box.
namespace UnityEngine
{
    public struct Bounds
    {
        /// <summary>Half the size.</summary>
        public Vector3 extents { get; internal set; }
    }
}
