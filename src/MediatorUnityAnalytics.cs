using System.Collections.Generic;
using UnityEngine;

public static class MediatorUnityAnalytics
{
    // An event sent with once goes out only the first time ever. Every event carries the session
    // and play time parameters.
    public static void SendEvent(string eventName, Dictionary<string, object> parameters = null, bool once = false)
    {
        if (once)
        {
            var key = "AnalyticsOnce_" + eventName;
            if (PlayerPrefs.GetInt(key, 0) == 1)
            {
                return;
            }
            PlayerPrefs.SetInt(key, 1);
        }

        // A copy, because callers pass one dictionary to several events.
        var eventData = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
        foreach (var pair in TimeAnalyticsController.GetParameters())
        {
            eventData[pair.Key] = pair.Value;
        }

        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData);
    }
}
