// Stand-in for the Unity engine: Object (Unity null, names, ids, Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType).
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        private string _name = "";
        internal bool _destroyed;

        public string name
        {
            // A destroyed object still returns its stored name in this stub, while Unity throws a
            // MissingReferenceException.
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return _name; }

        internal virtual void SetName(string value) { _name = value; }

        public int GetInstanceID() { return _id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

        public override int GetHashCode() { return _id; }

        private static bool IsNull(Object o) { return (object)o == null || o._destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Clone(original, null, false, default, default);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Clone(original, parent, false, default, default);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Clone(original, parent, true, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, t); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
            {
                // In this stub, a child object or its component marks its root, so the whole tree
                // survives scene loads; Unity logs a warning for a non-root object and does not
                // keep it.
                go.transform.root.gameObject._keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.ActiveObjects<T>().FirstOrDefault();
        }
    }
}
