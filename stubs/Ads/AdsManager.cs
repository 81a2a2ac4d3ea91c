// Stand-in for the ad service plugin: rewarded videos play nothing and reward on the next frame while the switch is on.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class AdsManager
{
    public static bool RewardedVideoAvailable = true;
    private static AdsManager _instance;
    private static readonly List<KeyValuePair<float, Action>> _rewards = new List<KeyValuePair<float, Action>>();

    public static AdsManager Instance
    {
        get { return _instance ?? (_instance = new AdsManager()); }
    }

    [ModuleInitializer]
    internal static void Init()
    {
        Host.Resetting += () => { RewardedVideoAvailable = true; _rewards.Clear(); };
        Host.FrameUpdated += () =>
        {
            var due = _rewards.FindAll(r => r.Key < Time.unscaledTime);
            _rewards.RemoveAll(due.Contains);
            foreach (var reward in due)
            {
                reward.Value?.Invoke();
            }
        };
    }

    public static bool IsReadyRewardedVideoStatic(string placementId)
    {
        return RewardedVideoAvailable;
    }

    public void ShowRewardedVideo(Action onFinished, string placementId)
    {
        _rewards.Add(new KeyValuePair<float, Action>(Time.unscaledTime, onFinished));
    }
}
