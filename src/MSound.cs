using UnityEngine;

// Sound-effects volume, the twin of MMusic.volume, kept in PlayerPrefs.
public static class MSound
{
    public static float volume
    {
        get { return PlayerPrefs.GetFloat("SoundVolume", 1); }
        set { PlayerPrefs.SetFloat("SoundVolume", value); }
    }
}
