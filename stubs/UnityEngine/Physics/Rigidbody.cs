// Stand-in for the Unity engine: Rigidbody, ForceMode and CollisionDetectionMode (forces gathered, applied in the next physics step).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag = 0f;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool useGravity = true;
        public CollisionDetectionMode collisionDetectionMode;

        // Per-run state: a copy starts at rest with nothing pending.
        [NonSerialized] public Vector3 velocity = Vector3.zero;
        [NonSerialized] public Vector3 angularVelocity = Vector3.zero;

        // Gathered by ForceMode until the next step.
        [NonSerialized] private Vector3 force = Vector3.zero, acceleration = Vector3.zero, impulse = Vector3.zero, velocityChange = Vector3.zero;
        [NonSerialized] private Vector3 torque = Vector3.zero, angularAcceleration = Vector3.zero, angularImpulse = Vector3.zero, angularVelocityChange = Vector3.zero;
        [NonSerialized] private bool hasMoveRotation;
        [NonSerialized] private Quaternion moveRotation = Quaternion.identity;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: force += f; break;
                case ForceMode.Acceleration: acceleration += f; break;
                case ForceMode.Impulse: impulse += f; break;
                default: velocityChange += f; break;
            }
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

        /// <summary>The force is given in the body's local axes and turned by its rotation.</summary>
        public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * f, mode); }

        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeForce(new Vector3(x, y, z), mode); }

        /// <summary>Goes into angularVelocity by the same rules as AddForce (mass stands for the inertia).</summary>
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: torque += t; break;
                case ForceMode.Acceleration: angularAcceleration += t; break;
                case ForceMode.Impulse: angularImpulse += t; break;
                default: angularVelocityChange += t; break;
            }
        }

        /// <summary>
        /// A push away from the explosion, whose centre counts as upwardsModifier below its real position
        /// for the direction. Full strength at the centre, falling off linearly to zero at the radius,
        /// measured to the nearest of the body's collider boxes (or its position when it has none).
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            float distance = (transform.position - explosionPosition).magnitude;
            bool anyCollider = false;
            foreach (Collider c in GetComponentsInChildren<Collider>())
            {
                if (!c.enabled || c.GetComponentInParent<Rigidbody>() != this) continue;
                c.GetBox(out Vector3 min, out Vector3 max);
                float d = (Physics.ClosestPoint(min, max, explosionPosition) - explosionPosition).magnitude;
                distance = anyCollider ? Math.Min(distance, d) : d;
                anyCollider = true;
            }
            if (distance > explosionRadius) return;

            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 direction = transform.position - from;
            direction = direction.magnitude > 1e-6f ? direction / direction.magnitude : Vector3.up;
            float strength = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
            AddForce(direction * strength, mode);
        }

        /// <summary>Turns the body to this rotation in the next physics step.</summary>
        public void MoveRotation(Quaternion rot)
        {
            moveRotation = rot;
            hasMoveRotation = true;
        }

        /// <summary>One step: pending rotation, forces by mode, gravity, drag, then the move.</summary>
        internal void Integrate(float dt)
        {
            if (hasMoveRotation)
            {
                transform.rotation = moveRotation;
                hasMoveRotation = false;
            }

            if (!isKinematic)
            {
                velocity += force / mass * dt + acceleration * dt + impulse / mass + velocityChange;
                angularVelocity += torque / mass * dt + angularAcceleration * dt + angularImpulse / mass + angularVelocityChange;
                if (useGravity) velocity += Physics.gravity * dt;
                velocity *= 1f / (1f + drag * dt);
                angularVelocity *= 1f / (1f + angularDrag * dt);

                transform.position += velocity * dt;
                float speed = angularVelocity.magnitude;
                if (speed > 1e-6f)
                {
                    float half = speed * dt * 0.5f;
                    Vector3 axis = angularVelocity / speed * (float)Math.Sin(half);
                    transform.rotation = new Quaternion(axis.x, axis.y, axis.z, (float)Math.Cos(half)) * transform.rotation;
                }
            }

            force = acceleration = impulse = velocityChange = Vector3.zero;
            torque = angularAcceleration = angularImpulse = angularVelocityChange = Vector3.zero;
        }
    }
}
