// Stand-in for the Unity engine: Resources (the game's Resources folder beside the build: .txt texts, .json prefabs and assets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        internal static void Clear() { _loaded.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!_loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                string name = Path.GetFileName(path);
                if (File.Exists(file + ".txt"))
                {
                    asset = new TextAsset(File.ReadAllText(file + ".txt")) { name = name };
                }
                else if (File.Exists(file + ".json"))
                {
                    JObject data = JObject.Parse(File.ReadAllText(file + ".json"));
                    // Unity imports a .json file in Resources as a TextAsset, while this stub
                    // reads it as prefab or ScriptableObject data; only a .txt file gives a
                    // TextAsset here.
                    asset = data["scriptable"] != null ? DataLoader.LoadScriptable(data, name) : DataLoader.LoadPrefab(data, name);
                }
                _loaded[path] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return go.GetComponent(systemTypeInstance);
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            IEnumerable<GameObject> assets = _loaded.Values.OfType<GameObject>().SelectMany(Engine.Tree);
            return Engine.All.Concat(assets).SelectMany(g => g._components).Cast<Object>().Concat(_loaded.Values)
                .OfType<T>().Where(x => x).Distinct().ToArray();
        }
    }
}
