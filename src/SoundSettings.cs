/*
 * Connects the sound and music sliders and on/off icons to persisted volumes: Init copies the
 * saved AppInfo volumes into MSound, MMusic and the sliders, the toggle buttons switch a volume
 * between 0 and 1, and slider callbacks persist the slider value and raise the change events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Soomla.Profile;
using Soomla.Store;

using System;

public class SoundSettings : MonoBehaviour
{

    #region VARIABLES
    public Slider musicVolume;

    public Slider soundVolume;

    public GameObject soundOn;
    public GameObject soundOff;

    public GameObject musicOn;
    public GameObject musicOff;



    /// <summary>
    /// Cached by GetSoundSettings; Unity's boolean test treats a destroyed instance as false, so a
    /// new search runs then.
    /// </summary>
    static SoundSettings _soundSettings;
    #endregion

    #region EVENTS

    public EventChangeSound onChangeSoundVolume;
    public EventChangeSound onChangeMusicVolume;

    [System.Serializable]
    public class EventChangeSound : UnityEvent<float>
    {
    }
    #endregion

    #region METHODS
    void Start()
    {
        Init();
    }

    void Init()
    {
        // The saved volumes are applied before the sliders are set, so both show the same value.
        MSound.volume = AppInfo.Instance.SoundVolume;
        MMusic.volume = AppInfo.Instance.MusicVolume;

        soundVolume.value = MSound.volume;
        musicVolume.value = MMusic.volume;

        // The On icon shows for any positive volume and the Off icon only for exactly zero.
        soundOn.SetActive((MSound.volume > 0f) ? true : false);
        soundOff.SetActive((MSound.volume == 0f) ? true : false);
        musicOn.SetActive((MMusic.volume > 0f) ? true : false);
        musicOff.SetActive((MMusic.volume == 0f) ? true : false);

    }

    public void Sound()
    {
        // Any nonzero volume, such as 0.4, toggles to 0; only exactly 0 goes back to full volume
        // 1.
        float volume = (MSound.volume == 0f) ? 1 : 0;
        AppInfo.Instance.SoundVolume = volume;
        MSound.volume = volume;
        soundVolume.value = MSound.volume;

        soundOn.SetActive((MSound.volume > 0f) ? true : false);
        soundOff.SetActive((MSound.volume == 0f) ? true : false);
    }

    public void Music()
    {
        float volume = (MMusic.volume == 0f) ? 1 : 0;
        AppInfo.Instance.MusicVolume = volume;
        MMusic.volume = volume;
        musicVolume.value = MMusic.volume;

        musicOn.SetActive((MMusic.volume > 0f) ? true : false);
        musicOff.SetActive((MMusic.volume == 0f) ? true : false);
    }

    public void MusicSlider_OnUpdate()
    {
        float volume = musicVolume.value;
        AppInfo.Instance.MusicVolume = volume;
        MMusic.volume = volume;

        musicOn.SetActive((MMusic.volume > 0f) ? true : false);
        musicOff.SetActive((MMusic.volume == 0f) ? true : false);

        // Listeners receive the new volume after it has been stored and applied.
        onChangeMusicVolume.Invoke(MMusic.volume);
    }

    public void SoundSlider_OnUpdate()
    {
        float volume = soundVolume.value;
        AppInfo.Instance.SoundVolume = volume;
        MSound.volume = volume;

        soundOn.SetActive((MSound.volume > 0f) ? true : false);
        soundOff.SetActive((MSound.volume == 0f) ? true : false);

        onChangeSoundVolume.Invoke(MSound.volume);
    }

    public static SoundSettings GetSoundSettings()
    {
        if (_soundSettings)
        {
            return _soundSettings;
        }
        else
        {
            _soundSettings = FindObjectOfType<SoundSettings>();
            return _soundSettings;
        }

    }
    #endregion
}
