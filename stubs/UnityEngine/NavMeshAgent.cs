// Stand-in for the engine's UnityEngine.NavMeshAgent (pre-5.5 API, used with `using UnityEngine;`): no navigation mesh, an agent walks straight to its destination each frame.
namespace UnityEngine
{
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;
        bool m_Stopped;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int avoidancePriority { get; set; } = 50;

        public bool hasPath { get { return m_HasPath; } }
        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }
        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }
        public Vector3 nextPosition
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent."); return false; }
            m_Destination = target;
            m_HasPath = true;
            m_Stopped = false; // Stop halts the current path only (the engine of this program's time); a new one is walked
            return true;
        }
        public void ResetPath() { m_HasPath = false; }
        public void Stop() { m_Stopped = true; }
        public void Resume() { m_Stopped = false; }
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_HasPath = false;
            return true;
        }
        public void Move(Vector3 offset) { transform.position += offset; }

        // one frame of walking: straight toward the destination, stopping within stoppingDistance
        internal void Tick(float deltaTime)
        {
            if (!m_HasPath || m_Stopped) return;
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            float left = to.magnitude - stoppingDistance;
            if (left <= 0f) { m_HasPath = false; return; }
            float step = speed * deltaTime;
            if (step >= left) { step = left; m_HasPath = false; }
            Vector3 dir = to / to.magnitude;
            transform.position = pos + dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1E-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
