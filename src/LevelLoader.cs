/*
 * Loads a scene asynchronously from a throwaway GameObject: LoadLevel fires OnStartLoadingLevel,
 * spawns a loader and starts its coroutine, which lowers background priority, fires
 * OnStartLoadingLevelAsync and publishes progress through the static LoadingProgress until the
 * scene activates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class LevelLoader : MonoBehaviour
{
    private static string _nextSceneName = string.Empty;
    
    private AsyncOperation async;

    public static Action OnStartLoadingLevelAsync;

    #region Loading
    public static Action OnStartLoadingLevel = null;

    private static float _loadingProgress = 0;

    private float _startLoadintTime;

    private void Start()
    {
        // Start runs after the coroutine's first step, and the minimum loading time counts from
        // here.
        _startLoadintTime = Time.unscaledTime;
    }

    public static float LoadingProgress
    {
        get { return _loadingProgress; }
    }

    public static void LoadLevel(string sceneName)
    {
        _nextSceneName = sceneName;
        if (OnStartLoadingLevel != null)
        {
            OnStartLoadingLevel();
        }

        var loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
        loader.StartCoroutine(loader.LoadLevelAsync(_nextSceneName));
    }
    IEnumerator LoadLevelAsync(string sceneName)
    {
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        if (OnStartLoadingLevelAsync != null)
        {
            OnStartLoadingLevelAsync();
        }

        async = SceneManager.LoadSceneAsync(sceneName);
        async.allowSceneActivation = false;

        while (!async.isDone)
        {

            _loadingProgress = async.progress;

            // Unity holds progress at 0.9 while activation is off; activation is allowed once
            // loading reaches it and six seconds have passed since Start, e.g. loaded at 2 s,
            // activated at 6 s.
            if (async.progress > 0.89f && Time.unscaledTime > _startLoadintTime + 6) async.allowSceneActivation = true;

            yield return null;
        }
        yield return async;
    }
    #endregion
}
