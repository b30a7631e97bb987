// Stand-in for the Unity engine: Collision (what a collision message describes) and RaycastHit (a query's hit).
namespace UnityEngine
{
    /// <summary>Describes the other side of a contact.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    /// <summary>A default hit has no collider.</summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }
}
