// Stand-in for the Unity engine: Collider (base of the box-shaped colliders the physics stand-in tests).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> All = new List<Collider>();

        public bool enabled { get; set; } = true;
        public bool isTrigger;

        /// <summary>
        /// Computed even for a disabled collider or an inactive object, where Unity gives an empty
        /// box.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox();
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 e = local.extents;
                    Vector3 c = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    Vector3 w = transform.TransformPoint(c);
                    lo = Vector3.Min(lo, w);
                    hi = Vector3.Max(hi, w);
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual Bounds LocalBox()
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }

        internal override bool IsEnabled { get { return enabled; } }

        internal bool Counts { get { return enabled && this && gameObject.activeInHierarchy; } }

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
