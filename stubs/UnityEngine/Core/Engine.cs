// Stand-in for the Unity engine: the player loop (object registry, life cycle messages, frame phases, destruction).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> _toDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> _methods = new Dictionary<(Type, string, Type), MethodInfo>();
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Register(GameObject go) { All.Add(go); }

        internal static void Clear()
        {
            All.Clear();
            _toDestroy.Clear();
            Scheduler.Clear();
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform._children.ToArray())
            {
                foreach (GameObject g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        internal static IEnumerable<T> ActiveObjects<T>()
        {
            return All.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g._components.ToArray()).Where(c => !c._destroyed).OfType<T>();
        }

        internal static MethodInfo Find(Type type, string name, Type arg)
        {
            if (_methods.TryGetValue((type, name, arg), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(Flags).FirstOrDefault(m => m.Name == name && !m.IsGenericMethod && Fits(m.GetParameters(), arg));
                if (found != null)
                {
                    break;
                }
            }
            return _methods[(type, name, arg)] = found;
        }

        private static bool Fits(ParameterInfo[] ps, Type arg)
        {
            if (arg == null)
            {
                return ps.Length == 0;
            }
            return ps.Length == 1 && (arg == typeof(void) ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(arg));
        }

        internal static bool Call(object target, string name)
        {
            return Invoke(target, Find(target.GetType(), name, null), null);
        }

        private static bool Invoke(object target, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy)
            {
                return false;
            }
            bool any = false;
            foreach (Component c in go._components.ToArray())
            {
                if (c._destroyed)
                {
                    continue;
                }
                Type type = c.GetType();
                MethodInfo m = Find(type, name, value == null ? typeof(void) : value.GetType());
                any |= m != null ? Invoke(c, m, new[] { value }) : Invoke(c, Find(type, name, null), null);
            }
            return any;
        }

        internal static void Wake(Component c)
        {
            if (c._destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c._awoken)
            {
                c._awoken = true;
                Call(c, "Awake");
            }
            if (c.IsEnabled && !c._enabledCalled && !c._destroyed && c.gameObject.activeInHierarchy)
            {
                c._enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            if (c._enabledCalled)
            {
                c._enabledCalled = false;
                Call(c, "OnDisable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToArray())
            {
                foreach (Component c in g._components.ToArray())
                {
                    Wake(c);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToArray())
            {
                foreach (Component c in g._components.ToArray())
                {
                    Disable(c);
                    if (c is MonoBehaviour mb)
                    {
                        Scheduler.Stop(mb, null);
                    }
                }
            }
        }

        internal static void Reparented(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                Activate(go);
            }
            else if (was && !now)
            {
                Deactivate(go);
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj)
            {
                _toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        internal static void FlushDestroys()
        {
            foreach (var p in _toDestroy.ToArray())
            {
                if (p.Value <= Time.time + Time.Epsilon)
                {
                    _toDestroy.Remove(p);
                    DestroyNow(p.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                // Destroying a prefab asset does nothing here and gives no message. Unity logs an
                // error that destroying assets is not permitted.
                if (go._asset)
                {
                    return;
                }
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                GameObject[] tree = Tree(go).ToArray();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                }
                go.transform._parent?._children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g._destroyed = true;
                    All.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                if (!c.gameObject._asset)
                {
                    Disable(c);
                    DestroyComponent(c);
                    c.gameObject._components.Remove(c);
                }
            }
            else
            {
                // Other objects, such as ScriptableObjects, are only flagged as destroyed, and no
                // message is sent. Unity calls OnDisable and OnDestroy on a ScriptableObject that
                // is destroyed.
                obj._destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c._destroyed)
            {
                return;
            }
            if (c._awoken)
            {
                Call(c, "OnDestroy");
            }
            c._destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Scheduler.Stop(mb, null);
                Scheduler.CancelInvoke(mb, null);
            }
        }

        private static void Each(string message, bool started)
        {
            foreach (GameObject g in All.ToArray())
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in g._components.ToArray())
                {
                    if (c._destroyed || !c.IsEnabled || !c._awoken || c._started != started || !g.activeInHierarchy)
                    {
                        continue;
                    }
                    if (!started)
                    {
                        c._started = true;
                    }
                    Call(c, message);
                }
            }
        }

        internal static void RunFrame(Action fixedStepDone, Action frameUpdated, Action frameEnded)
        {
            Time.Advance();
            SceneManagement.SceneManager.Progress();
            Each("Start", false);
            // Exactly one FixedUpdate pass runs per frame whenever time is not paused. Unity
            // instead runs zero or more fixed steps per frame, as many as fit in the elapsed time
            // at the fixed timestep.
            if (Time.timeScale > 0f)
            {
                Each("FixedUpdate", true);
                fixedStepDone?.Invoke();
            }
            Each("Update", true);
            Scheduler.RunInvokes();
            Scheduler.RunCoroutines(false);
            frameUpdated?.Invoke();
            Each("LateUpdate", true);
            Scheduler.RunCoroutines(true);
            FlushDestroys();
            frameEnded?.Invoke();
        }
    }
}
