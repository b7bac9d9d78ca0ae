// Stand-in for Unity's navigation: NavMeshAgent walks straight toward its destination.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 m_Destination;
        bool hasDestination;
        Vector3 m_Velocity;

        public Vector3 velocity { get { return isActiveAndEnabled ? m_Velocity : new Vector3(0, 0, 0); } }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            m_Destination = target;
            hasDestination = true;
            return true;
        }

        /// <summary>
        /// Moves in a straight line on X and Z with no path finding, unlike Unity's agent, which
        /// follows a computed NavMesh path.
        /// </summary>
        internal void Step(float dt)
        {
            m_Velocity = new Vector3(0, 0, 0);
            if (!hasDestination || dt <= 0) return;
            Vector3 position = transform.position;
            Vector3 to = new Vector3(m_Destination.x - position.x, 0, m_Destination.z - position.z);
            float distance = to.magnitude;
            float stop = stoppingDistance > 0 ? stoppingDistance : 0.05f;
            if (distance <= stop + 1e-4f) return;
            Vector3 dir = to / distance;
            float step = Math.Min(speed * dt, stoppingDistance > 0 ? distance - stoppingDistance : distance);
            transform.position = position + dir * step;
            transform.LookAt(transform.position + dir);
            m_Velocity = dir * (step / dt);
        }
    }
}
