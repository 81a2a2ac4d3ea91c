// Stand-in for the Unity engine: a listener wired in scene or prefab data (target object, method name, optional argument).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    // target: a GameObject (the first of its components, else the object itself, with the method) or a component;
    // arg: text converted to the method's parameter type; without it a one-parameter method gets the event's argument.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public string arg;

        internal void Invoke(object[] eventArgs)
        {
            if (!target)
            {
                return;
            }
            GameObject go = target as GameObject;
            object[] holders = go != null ? go.GetComponents<Component>().Append<object>(go).ToArray() : new object[] { target };
            foreach (object holder in holders)
            {
                var methods = holder.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(m => m.Name == method).OrderByDescending(m => m.GetParameters().Length);
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = null;
                    if (ps.Length > 1)
                    {
                        continue;
                    }
                    if (ps.Length == 1)
                    {
                        Type type = ps[0].ParameterType;
                        if (arg != null)
                        {
                            args = new[] { type.IsEnum ? Enum.Parse(type, arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
                        }
                        else if (eventArgs.Length == 1 && type.IsInstanceOfType(eventArgs[0]))
                        {
                            args = eventArgs;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    m.Invoke(holder, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            }
            Debug.LogWarning("UnityEvent: no method " + method + " on " + target.name);
        }
    }
}
