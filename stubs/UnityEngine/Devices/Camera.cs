// Stand-in for the Unity engine: Camera (the main camera and a plain perspective projection onto the screen).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> All = new List<Camera>();

        public float fieldOfView = 60f;

        public static Camera main
        {
            get { return All.Find(c => c && c.isActiveAndEnabled && c.CompareTag("MainCamera")); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            // Always a full-screen perspective, while Unity also supports orthographic cameras.
            float focal = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(Screen.width * 0.5f + local.x * focal / z, Screen.height * 0.5f + local.y * focal / z, local.z);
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
