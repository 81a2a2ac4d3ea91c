/*
 * Plays the opening cutscene, then loads `Menu` for returning players or `Level1` for
 * first-timers. `SkipCutscene` and `EndCutscene` share the `_loading` guard, so only the first
 * call loads a scene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class InitGame : MonoBehaviour
{
    public GameObject cutscene;
    bool _loading;

    public static bool CutsceneShowed
    {
        // Stored in PlayerPrefs as 1 or 0; a missing key reads as false.
        get { return PlayerPrefs.GetInt("CutsceneShowed", 0) == 1; }
        set { PlayerPrefs.SetInt("CutsceneShowed", value ? 1 : 0); }
    }
    public static bool DataWiped
    {
        get { return PlayerPrefs.GetInt("DataWiped", 0) == 1; }
        set { PlayerPrefs.SetInt("DataWiped", value ? 1 : 0); }
    }

    private void Start()
    {
        // Keeps the device screen from sleeping while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Languages.Init();
        GameData.SyncWithRemoteSettings();

        MediatorUnityAnalytics.SendEvent("open_game", null);

        MediatorUnityAnalytics.SendEvent("cut_scene_start");

        cutscene.SetActive(true);
        transform.rotation = Quaternion.Euler(transform.eulerAngles);
    }

    public void SkipCutscene()
    {
        if (_loading) return;

        if (CutsceneShowed)
        {
            LevelLoader.LoadLevel("Menu");

        }

        else
        {
            LevelLoader.LoadLevel("Level1");
        }

        // Set after the scene choice, so the first run still goes to `Level1`.
        CutsceneShowed = true;
        _loading = true;

        MediatorUnityAnalytics.SendEvent("cut_scene_break");
        MediatorUnityAnalytics.SendEvent("first_cut_scene_break", null, true);
    }

    public void EndCutscene()
    {
        if (_loading) return;

        if (CutsceneShowed)
        {
            LevelLoader.LoadLevel("Menu");
        }
        else
        {
            LevelLoader.LoadLevel("Level1");
        }

        CutsceneShowed = true;
        _loading = true;

        MediatorUnityAnalytics.SendEvent("cut_scene_finish");
        MediatorUnityAnalytics.SendEvent("first_cut_scene_finish", null, true);
    }
}
