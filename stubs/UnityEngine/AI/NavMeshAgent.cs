// Stand-in for the Unity engine: NavMeshAgent (walks straight to its destination over the walkable areas).
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public float baseOffset;
        private float _appliedOffset;
        [System.NonSerialized] private bool _hasPath;
        [System.NonSerialized] private Vector3 _destination;

        public bool isStopped { get; set; }

        public Vector3 velocity { get; private set; }

        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled && NavMesh.SamplePosition(Ground, out NavMeshHit hit, 1f, NavMesh.AllAreas); }
        }

        private Vector3 Ground { get { return transform.position - Vector3.up * _appliedOffset; } }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                return false;
            }
            NavMesh.Nearest(target, NavMesh.AllAreas, out _destination);
            _hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            _hasPath = false;
        }

        public bool Warp(Vector3 newPosition)
        {
            if (!NavMesh.SamplePosition(newPosition, out NavMeshHit hit, 1f, NavMesh.AllAreas))
            {
                return false;
            }
            Place(hit.position);
            return true;
        }

        private void Place(Vector3 ground)
        {
            transform.position = ground + Vector3.up * baseOffset;
            _appliedOffset = baseOffset;
        }

        private void Update()
        {
            Vector3 from = Ground, to = from;
            if (!isOnNavMesh)
            {
                velocity = Vector3.zero;
                return;
            }
            if (_hasPath && !isStopped && Vector3.Distance(from, _destination) > stoppingDistance)
            {
                // Steps straight toward the destination at full speed, with no acceleration or
                // braking; Unity's agent follows a planned path and accelerates.
                to = Vector3.MoveTowards(from, _destination, speed * Time.deltaTime);
            }
            NavMesh.Nearest(to, NavMesh.AllAreas, out to);
            velocity = Time.deltaTime > 0f ? (to - from) / Time.deltaTime : Vector3.zero;
            Place(to);
            Vector3 flat = new Vector3(velocity.x, 0f, velocity.z);
            if (flat.sqrMagnitude > 1e-6f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
            }
        }
    }
}
