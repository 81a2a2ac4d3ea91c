/*
 * Counts app launches and accumulates seconds of play in PlayerPrefs, then reports both as
 * analytics parameters. Awake keeps one instance alive across scene loads, Start adds one to the
 * session count, and the kept instance adds the run's elapsed time to the stored total when it is
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeAnalyticsController : MonoBehaviour
{
    private static TimeAnalyticsController _instance;

    public static TimeAnalyticsController Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<TimeAnalyticsController>();
            return _instance;
        }
    }

    public static int Time
    {
        get => PlayerPrefs.GetInt("Time");
        set => PlayerPrefs.SetInt("Time", value);
    }
    
    public static int Session
    {
        get => PlayerPrefs.GetInt("Session");
        set => PlayerPrefs.SetInt("Session", value);
    }

    private void Awake()
    {
        // A second copy destroys itself, so only one instance persists and adds time in OnDestroy.
        if(_instance == null || _instance == this)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
            Destroy(gameObject);
    }

    void Start()
    {
        Session += 1;
    }

    void OnDestroy()
    {
        if (_instance != this)
            return;
        // Seconds since launch, truncated: a stored 100 plus a 42.7-second run saves 142.
        Time += (int)UnityEngine.Time.realtimeSinceStartup;
    }

    public static int GetTime()
    {
        // Adds the current run's seconds without saving them.
        return Time + (int)UnityEngine.Time.realtimeSinceStartup;
    }

    public static Dictionary<string, object> GetParameters()
    {
        var param = new Dictionary<string, object>();
        param.Add("session_n", Session);
        // Reports only the saved total, without the current run's seconds that GetTime adds.
        param.Add("time", Time);

        return param;
    }
}
