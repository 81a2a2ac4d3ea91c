// Stand-in for the Unity engine: Instantiate (copies a GameObject tree or a ScriptableObject, remapping inner references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly object Skip = new object();

        internal static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                map[so] = copy;
                CopyFields(so, copy, map, 0);
                copy.name = so.name + "(Clone)";
                return (T)(Object)copy;
            }
            GameObject src = original is Component c ? c.gameObject : (GameObject)(Object)original;
            GameObject root = Build(src, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, pair.Value, map, 0);
                }
            }
            root.name = src.name + "(Clone)";
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            else if (!place)
            {
                place = true;
                position = src.transform.position;
                rotation = src.transform.rotation;
            }
            if (place)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            foreach (GameObject g in Engine.Tree(root))
            {
                g._asset = false;
                Engine.Register(g);
            }
            if (root.activeInHierarchy)
            {
                Engine.Activate(root);
            }
            return (T)map[original];
        }

        private static GameObject Build(GameObject src, Dictionary<Object, Object> map)
        {
            Transform st = src.transform;
            var go = new GameObject(src.name, st is RectTransform, true) { layer = src.layer, tag = src.tag, _activeSelf = src._activeSelf };
            Transform t = go.transform;
            map[src] = go;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (st is RectTransform sr && t is RectTransform r)
            {
                r.anchorMin = sr.anchorMin;
                r.anchorMax = sr.anchorMax;
                r.pivot = sr.pivot;
                r.sizeDelta = sr.sizeDelta;
            }
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                go._components.Add(copy);
                map[c] = copy;
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabled = b.enabled;
                }
            }
            foreach (Transform child in st._children)
            {
                GameObject g = Build(child.gameObject, map);
                g.transform._parent = t;
                t._children.Add(g.transform);
            }
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Serialization.Fields(from.GetType()))
            {
                object v = f.GetValue(from);
                // When a readonly field reaches this point, the fields of its nested object are
                // copied into the clone's own instance. Unity's serializer does not copy readonly
                // fields at all.
                if (f.IsInitOnly)
                {
                    object own = f.GetValue(to);
                    if (v != null && own != null && Serialization.IsNested(v.GetType()))
                    {
                        CopyFields(v, own, map, depth + 1);
                    }
                    continue;
                }
                object copy = Copy(v, f.FieldType, map, depth);
                if (copy != Skip)
                {
                    f.SetValue(to, copy);
                }
            }
        }

        private static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        private static object Copy(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            // Nesting deeper than this is cut off: the field keeps its constructed value, or
            // becomes null inside a list. This happens sooner than Unity's serialization depth
            // limit of ten levels.
            if (depth > 8)
            {
                return Skip;
            }
            Type element = Serialization.ElementType(v.GetType());
            if (element != null)
            {
                var items = new List<object>();
                foreach (object item in (IEnumerable)v)
                {
                    object c = Copy(item, element, map, depth + 1);
                    items.Add(c == Skip ? null : c);
                }
                if (v is Array)
                {
                    Array a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        a.SetValue(items[i], i);
                    }
                    return a;
                }
                var list = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            if (Serialization.IsNested(v.GetType()))
            {
                object copy = New(v.GetType());
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }
    }
}
