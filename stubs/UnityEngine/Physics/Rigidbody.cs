// Stand-in for the Unity engine: Rigidbody (velocity, forces and gravity, moved by the physics step).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> All = new List<Rigidbody>();

        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Changes velocity at once, whereas Unity applies added forces during the next physics
            // step.
            velocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += Change(torque, mode);
        }

        private Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }

        internal bool Dynamic { get { return !isKinematic && this && gameObject.activeInHierarchy; } }

        internal void Step(float dt)
        {
            if (useGravity)
            {
                velocity += Physics.gravity * dt;
            }
            transform.position += velocity * dt;
            for (int i = 0; i < 3; i++)
            {
                if (((int)constraints & (16 << i)) != 0)
                {
                    angularVelocity[i] = 0f;
                }
            }
            // No angular drag is applied, so a spin never slows, unlike Unity's default angular
            // drag of 0.05.
            float speed = angularVelocity.magnitude;
            if (speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            }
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

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }
}
