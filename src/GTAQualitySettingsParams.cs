using UnityEngine;

// The graphics quality chosen in the settings, 0 (low) to 2 (high), kept in PlayerPrefs.
public static class GTAQualitySettingsParams
{
    public static int SavedQualitySetting
    {
        get { return PlayerPrefs.GetInt("SavedQualitySetting", 2); }
        set { PlayerPrefs.SetInt("SavedQualitySetting", value); }
    }
}
