// Stand-in for the Unity engine: Rigidbody2D, CollisionDetectionMode2D and Physics2D, plain data (nothing is 2D here).
using System.Collections.Generic;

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
        /// <summary>Layer pairs told to ignore each other; kept, never used.</summary>
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = layer1 <= layer2 ? (layer1, layer2) : (layer2, layer1);
            if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
        }
    }
}
