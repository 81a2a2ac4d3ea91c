// Stand-in for the Unity engine's baked navigation mesh: one walkable rectangle declared in the scene (not a Unity type).
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshArea : Component
    {
        internal static readonly List<NavMeshArea> All = new List<NavMeshArea>();

        public Vector3 size = new Vector3(10f, 0f, 10f);
        public int area;

        internal Vector3 Min { get { return transform.position - new Vector3(size.x, 0f, size.z) * 0.5f; } }
        internal Vector3 Max { get { return transform.position + new Vector3(size.x, 0f, size.z) * 0.5f; } }

        internal Vector3 Clamp(Vector3 p)
        {
            Vector3 lo = Min, hi = Max;
            return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), lo.y, Mathf.Clamp(p.z, lo.z, hi.z));
        }

        private void Awake()
        {
            All.Add(this);
        }

        private void OnDestroy()
        {
            All.Remove(this);
        }
    }
}
