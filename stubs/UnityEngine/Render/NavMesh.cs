// Stand-in for the Unity engine: namespace UnityEngine.AI. NavMeshAgent walks its object straight toward its
// destination (there is no nav mesh); NavMeshObstacle does nothing.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour, IEngineAdvance
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public bool isStopped;

        [NonSerialized] private bool hasDestination;
        [NonSerialized] private Vector3 target;

        /// <summary>Sets where to walk; only an active and enabled agent takes it.</summary>
        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            hasDestination = true;
            return true;
        }

        /// <summary>Each frame: a step of speed × deltaTime straight toward the destination, ending on it.</summary>
        void IEngineAdvance.Advance()
        {
            if (!hasDestination || isStopped || Time.deltaTime <= 0f) return;
            Vector3 position = transform.position;
            Vector3 toTarget = target - position;
            float step = speed * Time.deltaTime;
            float distance = toTarget.magnitude;
            transform.position = distance <= step ? target : position + toTarget / distance * step;
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
