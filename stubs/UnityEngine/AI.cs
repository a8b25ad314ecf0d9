// Stand-in for the Unity engine (not Unity): a navigation agent that walks straight at its
// destination, with no navigation mesh.
using System;

namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 velocity { get; private set; }
        Vector3? target;

        public Vector3 destination { get => target ?? transform.position; set => target = value; }

        /// <summary>Distance left on the ground plane to the destination.</summary>
        public float remainingDistance => Flat(destination - transform.position).magnitude;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            return true;
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        // Each frame: a step of speed toward the destination, facing the way it walks, stopping
        // within stoppingDistance.
        internal void Step()
        {
            Vector3 way = Flat(destination - transform.position);
            float left = way.magnitude;
            if (left <= stoppingDistance || speed <= 0)
            {
                velocity = Vector3.zero;
                return;
            }
            float step = Math.Min(speed * Time.deltaTime, left);
            velocity = way.normalized * (step / Time.deltaTime);
            // The last step lands on the destination exactly, leaving no distance.
            transform.position = step < left ? transform.position + way.normalized * step : new Vector3(destination.x, transform.position.y, destination.z);
            if (left > 1e-4f) transform.rotation = Quaternion.LookRotation(way);
        }
    }
}
