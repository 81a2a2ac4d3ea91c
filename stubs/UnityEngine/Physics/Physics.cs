// Stand-in for the Unity engine: Physics (box queries, gravity, the fixed step that moves bodies and raises contact messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        private static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Fixed and read-only here; in Unity, Physics.gravity can be set.
        /// </summary>
        public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Host.FixedStepDone += Step;
            Host.Resetting += () => _contacts.Clear();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider c in Query(layerMask, queryTriggerInteraction))
            {
                // Each collider is hit as its world bounding box, so spheres, capsules, meshes and
                // rotated boxes give box-face points and axis normals, where Unity tests the real
                // shape.
                Bounds b = c.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-8f)
                    {
                        miss |= origin[i] < b.min[i] || origin[i] > b.max[i];
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        axis = i;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (miss || axis < 0 || enter > exit || enter < 0f || enter > maxDistance || found && enter >= hitInfo.distance)
                {
                    continue;
                }
                Vector3 normal = Vector3.zero;
                normal[axis] = dir[axis] > 0f ? -1f : 1f;
                hitInfo = new RaycastHit { point = origin + dir * enter, normal = normal, distance = enter, collider = c };
                found = true;
            }
            return found;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Query(layerMask, queryTriggerInteraction))
            {
                Bounds b = c.bounds;
                // The sphere is tested against the world bounding box, not the collider's shape as
                // in Unity, so the corners of a rotated or round collider can count.
                if ((b.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        private static IEnumerable<Collider> Query(int layerMask, QueryTriggerInteraction q)
        {
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && (!c.isTrigger || q != QueryTriggerInteraction.Ignore))
                {
                    yield return c;
                }
            }
        }

        private static List<Collider> All()
        {
            Collider.All.RemoveAll(c => !c);
            return Collider.All.FindAll(c => c.Counts);
        }

        private static void Step()
        {
            float dt = Time.fixedDeltaTime;
            Rigidbody.All.RemoveAll(r => !r);
            foreach (Rigidbody body in Rigidbody.All.ToArray())
            {
                if (body.Dynamic)
                {
                    body.Step(dt);
                }
            }
            // Layers play no part in the step: unlike Unity, no layer collision matrix limits the
            // pushes or the contact messages.
            List<Collider> colliders = All();
            Dictionary<Collider, Rigidbody> bodies = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in colliders)
            {
                bodies[c] = c.attachedRigidbody;
            }
            PushOut(colliders, bodies);
            Dictionary<Collider, Bounds> boxes = new Dictionary<Collider, Bounds>();
            foreach (Collider c in colliders)
            {
                boxes[c] = c.bounds;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[a], rb = bodies[b];
                    // A pair counts when either side has a body, even kinematic against kinematic
                    // or static, which by default gets no collision messages in Unity.
                    if (ra == null && rb == null || ra == rb || !Overlap(boxes[a], boxes[b], -0.01f, out int axis, out Bounds shared))
                    {
                        continue;
                    }
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(pair);
                    if (_contacts.Contains(pair))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        messages.Add(() => Send(a, ra, "OnTriggerEnter", b));
                        messages.Add(() => Send(b, rb, "OnTriggerEnter", a));
                    }
                    else
                    {
                        Vector3 normal = Vector3.zero;
                        normal[axis] = boxes[a].center[axis] < boxes[b].center[axis] ? -1f : 1f;
                        messages.Add(() => Send(a, ra, "OnCollisionEnter", new Collision(b, new ContactPoint(shared.center, normal))));
                        messages.Add(() => Send(b, rb, "OnCollisionEnter", new Collision(a, new ContactPoint(shared.center, -normal))));
                    }
                }
            }
            // Only trigger pairs get an exit message; unlike Unity, OnCollisionExit and the Stay
            // messages are never sent.
            foreach (var pair in _contacts)
            {
                Collider a = pair.Item1, b = pair.Item2;
                if (!now.Contains(pair) && (a.isTrigger || b.isTrigger) && a.Counts && b.Counts)
                {
                    messages.Add(() => Send(a, a.attachedRigidbody, "OnTriggerExit", b));
                    messages.Add(() => Send(b, b.attachedRigidbody, "OnTriggerExit", a));
                }
            }
            _contacts = now;
            foreach (Action m in messages)
            {
                m();
            }
        }

        private static void PushOut(List<Collider> colliders, Dictionary<Collider, Rigidbody> bodies)
        {
            foreach (Collider a in colliders)
            {
                Rigidbody body = bodies[a];
                if (a.isTrigger || body == null || !body.Dynamic)
                {
                    continue;
                }
                foreach (Collider b in colliders)
                {
                    Rigidbody other = bodies[b];
                    // Only static or kinematic colliders push a dynamic body out; two dynamic
                    // bodies pass through each other, where Unity would separate them.
                    if (b.isTrigger || b == a || other == body || other != null && other.Dynamic)
                    {
                        continue;
                    }
                    Bounds ba = a.bounds, bb = b.bounds;
                    if (Overlap(ba, bb, 0f, out int axis, out Bounds shared))
                    {
                        float sign = ba.center[axis] < bb.center[axis] ? -1f : 1f;
                        Vector3 move = Vector3.zero;
                        move[axis] = sign * shared.size[axis];
                        body.transform.position += move;
                        if (body.velocity[axis] * sign < 0f)
                        {
                            body.velocity[axis] = 0f;
                        }
                    }
                }
            }
        }

        private static bool Overlap(Bounds a, Bounds b, float tolerance, out int axis, out Bounds shared)
        {
            Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max), depth = hi - lo;
            axis = 0;
            for (int i = 1; i < 3; i++)
            {
                if (depth[i] < depth[axis])
                {
                    axis = i;
                }
            }
            shared = new Bounds((lo + hi) * 0.5f, Vector3.Max(depth, Vector3.zero));
            return depth[axis] > tolerance;
        }

        private static void Send(Collider target, Rigidbody body, string message, object arg)
        {
            if (!target)
            {
                return;
            }
            target.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != target.gameObject)
            {
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
