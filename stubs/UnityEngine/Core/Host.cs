// Stand-in for the Unity engine: the host (player loop driver used by the start and the tests).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static event Action Resetting;

        public static event Action FixedStepDone;

        public static event Action FrameUpdated;

        public static event Action FrameEnded;

        public static IEnumerable<GameObject> AllObjects { get { return Engine.All.ToArray(); } }

        public static void Reset(string persistentDataPath = null)
        {
            DestroyAll();
            Engine.Clear();
            Resources.Clear();
            SceneManager.Clear();
            Time.Clear();
            if (persistentDataPath != null)
            {
                Application.persistentDataPath = persistentDataPath;
            }
            PlayerPrefs.Unload();
            Resetting?.Invoke();
        }

        public static void RegisterScene(string name, string jsonPath) { SceneManager.Register(name, jsonPath); }

        public static void Frame() { Engine.RunFrame(FixedStepDone, FrameUpdated, FrameEnded); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.Step - 0.001f);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static GameObject FindActive(string name) { return Engine.All.LastOrDefault(g => g.activeInHierarchy && g.name == name); }

        // The number-th active object of that name (from 1) in the object tree's order; 0 is the last found by name.
        public static GameObject FindActive(string name, int number)
        {
            if (number == 0)
            {
                return FindActive(name);
            }
            return Engine.All.Where(g => g.transform.parent == null).SelectMany(Engine.Tree).Where(g => g.activeInHierarchy && g.name == name).ElementAtOrDefault(number - 1);
        }

        // The application quits: every object is destroyed (OnDisable, OnDestroy), then PlayerPrefs are saved.
        public static void Shutdown()
        {
            DestroyAll();
            PlayerPrefs.Save();
        }

        // Every root still alive is destroyed with its children (OnDisable, OnDestroy run).
        private static void DestroyAll()
        {
            foreach (GameObject go in Engine.All.ToArray())
            {
                if (go && go.transform.parent == null)
                {
                    Object.DestroyImmediate(go);
                }
            }
        }
    }
}
