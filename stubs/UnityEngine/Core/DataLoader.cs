// Stand-in for the Unity engine: the reader of scene, prefab and ScriptableObject files (Unity's serialized data role).
// Format (JSON, Newtonsoft):
//  object    = {"name", "active":true, "tag", "layer":"Name"|8, "position":[x,y,z], "rotation":[x,y,z] (local euler),
//               "scale":[x,y,z], "rect":{"anchorMin","anchorMax","pivot","anchoredPosition","sizeDelta"} (=> RectTransform),
//               "components":[{"type":"Full.Or.ShortName", "enabled":true, "fields":{"name":value}}], "children":[object]}
//  value     = number | string | bool | enum name ("A, B" for flags) | [x,y(,z(,w))] vector, colour, Rect, quaternion (3 = euler)
//              | [values] list or array | {field:value} nested [Serializable] object | LayerMask as number or ["Layer",...]
//              | {"ref":"path", "type":"T"?}: object in the same file ("" = file root; in scenes the first segment is a root
//                object's name), as GameObject, Transform, or the component of "type" or of the field's type
//              | {"resource":"Name"} = Resources.Load(Name, fieldType) | {"asset":"name"} = blank Sprite/AudioClip/Font/Material/...
//              | {"listeners":[{"target":"path" or {"ref","type"?},"type":"Component"?,"method":"Name","arg":value?}]} UnityEvent calls
//                (added to the event's "listeners" list of PersistentCall {target, method, arg})
//  A field name may also name a settable property. Components listed in a file reuse one added by [RequireComponent].
//  scene     = {"layers":{"Ground":8,...}, "objects":[object,...]};  prefab (Resources/Name.json) = object (root named Name)
//  asset     = {"scriptable":"TypeName", "fields":{...}} (Resources/Name.json)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal sealed class DataLoader
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private static readonly Dictionary<(Type, string), Object> _assets = new Dictionary<(Type, string), Object>();
        private readonly List<GameObject> _roots = new List<GameObject>();
        private readonly List<(Component, JObject)> _fields = new List<(Component, JObject)>();
        private readonly bool _scene;

        private DataLoader(bool scene) { _scene = scene; }

        internal static GameObject LoadPrefab(JObject data, string name)
        {
            var loader = new DataLoader(false);
            GameObject root = loader.Build(data, null);
            root.name = name;
            loader.SetFields();
            return root;
        }

        internal static void LoadScene(string path)
        {
            JObject data = JObject.Parse(File.ReadAllText(path));
            if (data["layers"] is JObject layers)
            {
                foreach (var p in layers.Properties())
                {
                    LayerMask.SetName((int)p.Value, p.Name);
                }
            }
            var loader = new DataLoader(true);
            foreach (JObject o in data["objects"] ?? new JArray())
            {
                loader.Build(o, null);
            }
            loader.SetFields();
            foreach (GameObject root in loader._roots)
            {
                foreach (GameObject g in Engine.Tree(root))
                {
                    g._asset = false;
                    Engine.Register(g);
                }
            }
            foreach (GameObject root in loader._roots)
            {
                if (root.activeInHierarchy)
                {
                    Engine.Activate(root);
                }
            }
        }

        internal static ScriptableObject LoadScriptable(JObject data, string name)
        {
            ScriptableObject so = ScriptableObject.CreateInstance(FindType((string)data["scriptable"]));
            so.name = name;
            new DataLoader(false).SetMembers(so, data["fields"] as JObject);
            return so;
        }

        internal static Type FindType(string name)
        {
            if (_types.TryGetValue(name, out Type found))
            {
                return found;
            }
            Assembly game = Assembly.Load("Assembly-CSharp");
            Type[] all = new[] { game, typeof(Object).Assembly }.SelectMany(a => a.GetTypes()).ToArray();
            found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t))
                ?? throw new InvalidOperationException("Unknown type in data: " + name);
            return _types[name] = found;
        }

        private GameObject Build(JObject o, Transform parent)
        {
            var go = new GameObject((string)o["name"] ?? "GameObject", o["rect"] != null, true);
            go._activeSelf = (bool?)o["active"] ?? true;
            go.tag = (string)o["tag"] ?? "Untagged";
            JToken layer = o["layer"];
            go.layer = layer == null ? 0 : layer.Type == JTokenType.String ? LayerMask.NameToLayer((string)layer) : (int)layer;
            if (go.layer < 0)
            {
                Debug.LogWarning("Unknown layer " + layer);
                go.layer = 0;
            }
            Transform t = go.transform;
            if (parent == null)
            {
                _roots.Add(go);
            }
            else
            {
                t._parent = parent;
                parent._children.Add(t);
            }
            t.localPosition = Vec(o["position"], Vector3.zero);
            t.localRotation = Quaternion.Euler(Vec(o["rotation"], Vector3.zero));
            t.localScale = Vec(o["scale"], Vector3.one);
            if (o["rect"] is JObject r && t is RectTransform rt)
            {
                rt.anchorMin = Vec(r["anchorMin"], rt.anchorMin);
                rt.anchorMax = Vec(r["anchorMax"], rt.anchorMax);
                rt.pivot = Vec(r["pivot"], rt.pivot);
                rt.sizeDelta = Vec(r["sizeDelta"], rt.sizeDelta);
                rt.anchoredPosition = Vec(r["anchoredPosition"], rt.anchoredPosition);
            }
            var listed = new HashSet<Component>();
            foreach (JObject c in o["components"] ?? new JArray())
            {
                Type type = FindType((string)c["type"]);
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    continue;
                }
                Component comp = go._components.FirstOrDefault(x => x.GetType() == type && !listed.Contains(x)) ?? go.AddComponent(type);
                listed.Add(comp);
                if (c["enabled"] != null)
                {
                    Serialization.Property(type, "enabled")?.SetValue(comp, (bool)c["enabled"]);
                }
                if (c["fields"] is JObject f)
                {
                    _fields.Add((comp, f));
                }
            }
            foreach (JObject child in o["children"] ?? new JArray())
            {
                Build(child, t);
            }
            return go;
        }

        private static Vector3 Vec(JToken v, Vector3 fallback)
        {
            return v == null ? fallback : new Vector3((float)v[0], (float)v[1], v.Count() > 2 ? (float)v[2] : 0f);
        }

        private void SetFields()
        {
            foreach (var (c, f) in _fields)
            {
                SetMembers(c, f);
            }
        }

        private void SetMembers(object target, JObject values)
        {
            if (values == null)
            {
                return;
            }
            Type type = target.GetType();
            foreach (var p in values.Properties())
            {
                FieldInfo f = Serialization.Field(type, p.Name);
                PropertyInfo prop = f == null ? Serialization.Property(type, p.Name) : null;
                Type mt = f?.FieldType ?? prop?.PropertyType;
                if (mt == null)
                {
                    Debug.LogWarning("No field " + p.Name + " on " + type.Name);
                    continue;
                }
                if (p.Value is JObject lo && lo["listeners"] != null)
                {
                    object evt = f != null ? f.GetValue(target) : prop.GetValue(target);
                    if (evt == null)
                    {
                        evt = Activator.CreateInstance(mt, true);
                        if (f != null)
                        {
                            f.SetValue(target, evt);
                        }
                        else
                        {
                            prop.SetValue(target, evt);
                        }
                    }
                    FieldInfo lf = Serialization.Field(evt.GetType(), "listeners");
                    var calls = (System.Collections.IList)lf.GetValue(evt);
                    foreach (JObject l in lo["listeners"])
                    {
                        object call = Activator.CreateInstance(Serialization.ElementType(lf.FieldType), true);
                        SetMembers(call, new JObject(l.Properties().Where(x => x.Name == "method" || x.Name == "arg")));
                        JToken path = l["target"] is JObject to ? to["ref"] : l["target"];
                        string typeName = (string)l["type"] ?? (string)(l["target"] as JObject)?["type"];
                        Serialization.Field(call.GetType(), "target").SetValue(call, Ref(path, typeName, typeof(Object)));
                        calls.Add(call);
                    }
                    continue;
                }
                object value = Convert(p.Value, mt, this);
                if (f != null)
                {
                    f.SetValue(target, value);
                }
                else
                {
                    prop.SetValue(target, value);
                }
            }
        }

        private Object Ref(JToken path, string typeName, Type fieldType)
        {
            string[] parts = ((string)path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
            GameObject go = null;
            int i = 0;
            if (_scene)
            {
                go = parts.Length == 0 ? null : _roots.FirstOrDefault(r => r.name == parts[0]);
                i = 1;
            }
            else
            {
                go = _roots[0];
            }
            for (; go != null && i < parts.Length; i++)
            {
                go = go.transform._children.Select(c => c.gameObject).FirstOrDefault(c => c.name == parts[i]);
            }
            if (go == null)
            {
                Debug.LogWarning("Reference not found: " + path);
                return null;
            }
            Type t = typeName != null ? FindType(typeName) : fieldType;
            if (t == typeof(GameObject) || t == typeof(Object))
            {
                return go;
            }
            return go.GetComponent(t);
        }

        private static object Convert(JToken v, Type t, DataLoader ctx)
        {
            if (v == null || v.Type == JTokenType.Null)
            {
                // A JSON null leaves reference-type members null, including lists, arrays and
                // nested [Serializable] classes. Unity's serializer never leaves such fields null
                // and fills them with empty instances instead.
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (v is JObject o)
            {
                if (o["ref"] != null)
                {
                    return ctx.Ref(o["ref"], (string)o["type"], t);
                }
                if (o["resource"] != null)
                {
                    return Resources.Load((string)o["resource"], t);
                }
                if (o["asset"] is JValue)
                {
                    var key = (t, (string)o["asset"]);
                    if (!_assets.TryGetValue(key, out Object asset))
                    {
                        asset = (Object)Activator.CreateInstance(t, true);
                        asset.name = key.Item2;
                        _assets[key] = asset;
                    }
                    return asset;
                }
                object nested = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
                ctx.SetMembers(nested, o);
                return nested;
            }
            if (t == typeof(LayerMask))
            {
                return (LayerMask)(v is JArray names ? LayerMask.GetMask(names.Select(n => (string)n).ToArray()) : (int)v);
            }
            if (t.IsEnum)
            {
                return v.Type == JTokenType.String ? Enum.Parse(t, (string)v) : Enum.ToObject(t, (int)v);
            }
            Type element = Serialization.ElementType(t);
            if (element != null && v is JArray items)
            {
                object[] values = items.Select(i => Convert(i, element, ctx)).ToArray();
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(element, values.Length);
                    Array.Copy(values, a, values.Length);
                    return a;
                }
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (object x in values)
                {
                    list.Add(x);
                }
                return list;
            }
            if (v is JArray nums)
            {
                float[] f = nums.Select(n => (float)n).ToArray();
                if (t == typeof(Quaternion))
                {
                    return f.Length == 3 ? Quaternion.Euler(new Vector3(f[0], f[1], f[2])) : new Quaternion(f[0], f[1], f[2], f[3]);
                }
                if (t == typeof(Color) && f.Length == 3)
                {
                    f = new[] { f[0], f[1], f[2], 1f };
                }
                ConstructorInfo ctor = t.GetConstructors().First(c => c.GetParameters().Length == f.Length);
                return ctor.Invoke(f.Cast<object>().ToArray());
            }
            return v.ToObject(t);
        }
    }
}
