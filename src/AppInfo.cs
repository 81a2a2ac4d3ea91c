using UnityEngine;

// App-wide settings. A scene may hold one to set the default language; otherwise one is created on
// first use and kept across scenes.
public class AppInfo : MonoBehaviour
{
    private static AppInfo _instance;

    [SerializeField] private SystemLanguage _defaultLanguage = SystemLanguage.Unknown;

    public static AppInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("AppInfo").AddComponent<AppInfo>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public SystemLanguage DefaultLanguage
    {
        get { return _defaultLanguage; }
    }

    public float SoundVolume
    {
        get { return MSound.volume; }
        set { MSound.volume = value; }
    }

    public float MusicVolume
    {
        get { return MMusic.volume; }
        set { MMusic.volume = value; }
    }

    // A pausing window stops game time; closing it restores normal speed.
    public bool Pause
    {
        set { Time.timeScale = value ? 0f : 1f; }
    }

    private void Awake()
    {
        _instance = this;
    }
}
