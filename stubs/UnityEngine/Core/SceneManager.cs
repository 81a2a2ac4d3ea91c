// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes registered by the host, loaded from their data files).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class SceneManager
    {
        private static readonly List<KeyValuePair<string, string>> _scenes = new List<KeyValuePair<string, string>>();
        private static Scene _active;
        private static string _pending;
        private static AsyncOperation _operation;

        internal static void Register(string name, string path)
        {
            _scenes.RemoveAll(s => s.Key == name);
            _scenes.Add(new KeyValuePair<string, string>(name, path));
        }

        internal static void Clear()
        {
            _active = new Scene();
            _pending = null;
            _operation = null;
        }

        public static Scene GetActiveScene() { return _active; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName).progress = 0.9f; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // This stub matches only registered names, while Unity also accepts a scene's path.
            if (_scenes.FindIndex(s => s.Key == sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return new AsyncOperation();
            }
            _pending = sceneName;
            _operation = new AsyncOperation();
            return _operation;
        }

        internal static void Progress()
        {
            if (_pending == null)
            {
                return;
            }
            if (_operation.progress < 0.9f)
            {
                _operation.progress = System.Math.Min(0.9f, _operation.progress + 0.3f);
                return;
            }
            if (!_operation.allowSceneActivation)
            {
                return;
            }
            string name = _pending;
            AsyncOperation op = _operation;
            _pending = null;
            _operation = null;
            foreach (GameObject go in Engine.All.ToArray())
            {
                if (go.transform.parent == null && !go._keepOnLoad)
                {
                    Object.DestroyImmediate(go);
                }
            }
            int index = _scenes.FindIndex(s => s.Key == name);
            _active = new Scene { name = name };
            Time.LevelLoadTime = Time.time;
            DataLoader.LoadScene(_scenes[index].Value);
            op.progress = 1f;
            op.isDone = true;
        }
    }
}
