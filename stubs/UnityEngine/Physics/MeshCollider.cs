// Stand-in for the Unity engine: MeshCollider (no mesh here: tested as a box of the given size around the pivot).
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public bool convex;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBox()
        {
            return new Bounds(center, size);
        }
    }
}
