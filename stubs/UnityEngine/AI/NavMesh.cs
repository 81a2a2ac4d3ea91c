// Stand-in for the Unity engine: NavMesh queries over the walkable rectangles (NavMeshArea) of the scene.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        internal static NavMeshArea Nearest(Vector3 p, int areaMask, out Vector3 point)
        {
            NavMeshArea best = null;
            point = p;
            float bestDistance = float.PositiveInfinity;
            NavMeshArea.All.RemoveAll(a => !a);
            foreach (NavMeshArea a in NavMeshArea.All)
            {
                if ((areaMask & (1 << a.area)) == 0 || !a.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 q = a.Clamp(p);
                float d = Vector3.Distance(p, q);
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = a;
                    point = q;
                }
            }
            return best;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            if (Nearest(sourcePosition, areaMask, out Vector3 p) == null || Vector3.Distance(p, sourcePosition) > maxDistance)
            {
                return false;
            }
            hit = new NavMeshHit { position = p, distance = Vector3.Distance(p, sourcePosition), hit = true };
            return true;
        }

        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = default;
            NavMeshArea a = Nearest(sourcePosition, areaMask, out Vector3 p);
            if (a == null)
            {
                return false;
            }
            Vector3 lo = a.Min, hi = a.Max;
            float[] gaps = { p.x - lo.x, hi.x - p.x, p.z - lo.z, hi.z - p.z };
            int side = 0;
            for (int i = 1; i < 4; i++)
            {
                if (gaps[i] < gaps[side])
                {
                    side = i;
                }
            }
            Vector3[] normals = { Vector3.right, Vector3.left, Vector3.forward, Vector3.back };
            Vector3 edge = p - normals[side] * gaps[side];
            hit = new NavMeshHit { position = edge, normal = normals[side], distance = gaps[side], hit = true };
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // Gives a straight two-corner path and true for any points; Unity follows the mesh and
            // returns false when no path exists.
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }

        public Vector3 normal { get; internal set; }

        public float distance { get; internal set; }

        public bool hit { get; internal set; }
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }
}
