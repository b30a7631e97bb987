// Stand-in for the Unity engine: Rigidbody2D, CollisionDetectionMode2D and Physics2D, plain data (nothing is 2D here).
namespace UnityEngine
{
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public CollisionDetectionMode2D collisionDetectionMode;
        public float mass = 1f;
        public float gravityScale = 1f;
    }

    public static class Physics2D
    {
        /// <summary>Does nothing: nothing here is 2D.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
    }
}
