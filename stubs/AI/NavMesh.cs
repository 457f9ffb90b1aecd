// Stand-ins for UnityEngine.AI (Unity is not on this machine): a plain navigation where agents walk
// straight toward their destination and paths are straight lines.
namespace UnityEngine
{
    // Kept in UnityEngine itself: PlayerCrash names it with only "using UnityEngine;".
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        LowQualityObstacleAvoidance = 1,
        MedQualityObstacleAvoidance = 2,
        GoodQualityObstacleAvoidance = 3,
        HighQualityObstacleAvoidance = 4,
    }
}

namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public delegate void OnNavMeshPreUpdate();
        /// <summary>Called every frame before the agents move.</summary>
        public static OnNavMeshPreUpdate onPreUpdate;

        /// <summary>
        /// Gives a straight two-corner line and true for any points in this stub, unlike Unity,
        /// which searches the NavMesh and returns false when no path exists.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }

        /// <summary>The plain navigation has no mesh edges.</summary>
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = default;
            return false;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public int agentTypeID;
        public ObstacleAvoidanceType obstacleAvoidanceType;
        public bool hasPath { get; private set; }
        public Vector3 destination { get; private set; }

        /// <summary>The corners: the agent's position, then its destination while it has one.</summary>
        public NavMeshPath path => new NavMeshPath { corners = hasPath ? new[] { transform.position, destination } : new[] { transform.position } };

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            return true;
        }

        internal static void Step(float dt)
        {
            foreach (NavMeshAgent a in World.Active<NavMeshAgent>())
                a.Move(dt);
        }

        /// <summary>
        /// Moves at full speed straight ahead and turns at once in this stub, unlike Unity, which
        /// applies acceleration, angular speed and the NavMesh.
        /// </summary>
        void Move(float dt)
        {
            if (!hasPath || isStopped)
                return;
            Vector3 pos = transform.position;
            Vector3 to = new Vector3(destination.x - pos.x, 0, destination.z - pos.z);
            float dist = to.magnitude, step = speed * dt;
            if (dist > 1e-4f)
                transform.rotation = Quaternion.LookRotation(to);
            if (dist <= step)
            {
                transform.position = new Vector3(destination.x, pos.y, destination.z);
                hasPath = false;
            }
            else
                transform.position = pos + to / dist * step;
        }
    }

    public class NavMeshSurface : MonoBehaviour
    {
        public int agentTypeID;
    }
}
