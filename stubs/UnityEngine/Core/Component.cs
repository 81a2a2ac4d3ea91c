// Stand-in for the Unity engine: Component (a part attached to a GameObject).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _enabledCalled;
        internal bool _started;

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject.transform; } }

        internal override string GetName() { return _gameObject == null ? base.GetName() : _gameObject.name; }

        internal override void SetName(string value)
        {
            if (_gameObject == null)
            {
                base.SetName(value);
            }
            else
            {
                _gameObject.name = value;
            }
        }

        internal virtual bool IsEnabled { get { return true; } }

        /// <summary>
        /// Tags are compared as plain strings, so a tag that is not defined just gives false, while
        /// Unity reports it as an error.
        /// </summary>
        public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            _gameObject.SendMessageUpwards(methodName, value, options);
        }
    }
}
