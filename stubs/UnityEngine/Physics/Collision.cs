// Stand-in for the Unity engine: Collision and ContactPoint (what OnCollisionEnter receives).
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider collider, ContactPoint contact)
        {
            this.collider = collider;
            contacts = new[] { contact };
        }

        public Collider collider { get; private set; }

        /// <summary>
        /// Always the one point given to the constructor; Unity's contacts can hold several.
        /// </summary>
        public ContactPoint[] contacts { get; private set; }

        public GameObject gameObject
        {
            get
            {
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.gameObject : collider.gameObject;
            }
        }
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; private set; }

        public Vector3 normal { get; private set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }

        public Vector3 normal { get; internal set; }

        public float distance { get; internal set; }

        public Collider collider { get; internal set; }
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }
}
