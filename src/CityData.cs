/*
 * Tracks one city's capture state and countdown, raises events when either changes, and stores
 * both in PlayerPrefs under keys suffixed with the city's index. A caller drives the countdown by
 * calling UpdateCityData each tick, and LoadCityButtonInfo and SaveCityButtonInfo must use the
 * same index for a city's data to round-trip.
 */
using UnityEngine;

public class CityData
{
    public event System.Action OnTypeChanged;
    public event System.Action OnTimeChanged;
    public event System.Action OnCityCaptured;

    const string timeSaveKey = "WorldMapWindowTimeButton";
    const string buttonTypeSaveKey = "WorldMapWindowTypeButton";

    CityCaptureProgress captureProgress;
    public CityCaptureProgress CaptureProgress
    {
        get { return captureProgress; }
        // Raises OnTypeChanged on every assignment, even when the value is unchanged.
        set
        {
            var previousProgress = captureProgress;
            captureProgress = value;
            // calling OnTypeChanged event
            if (OnTypeChanged != null)
                OnTypeChanged.Invoke();
            // This fires when the previous state is available and the new one is not.
            if (previousProgress == CityCaptureProgress.available && value != CityCaptureProgress.available)
                // calling OnCityCaptured event
                if (OnCityCaptured != null)
                    OnCityCaptured.Invoke();
        }
    }

    float seconds;
    public float Seconds
    {
        get { return seconds; }
        set
        {
            seconds = value;
            // calling OnTimeChanged event
            if (OnTimeChanged != null)
                OnTimeChanged.Invoke();
        }
    }

    /// <summary>
    /// Only the processing state consumes time: Seconds 0.5 with timeSpend 1 gives -0.5, which is
    /// clamped to 0 and moves the city to captured, so OnTimeChanged fires twice in that tick.
    /// </summary>
    public void UpdateCityData(float timeSpend)
    {
        switch (captureProgress)
        {
            case CityCaptureProgress.available:
                break;
            case CityCaptureProgress.processing:
                Seconds -= timeSpend;
                if (Seconds <= 0)
                {
                    Seconds = 0;
                    CaptureProgress = CityCaptureProgress.captured;
                }
                break;
            case CityCaptureProgress.captured:
                break;
            case CityCaptureProgress.done:
                break;
            default:
                break;
        }
    }

    public void LoadCityButtonInfo(int index)
    {
        // Writes the field directly, so loading raises no OnTimeChanged; index 3 reads the key
        // WorldMapWindowTimeButton3.
        seconds = PlayerPrefs.GetFloat(string.Format("{0}{1}", timeSaveKey, index), 0);

        CaptureProgress = (CityCaptureProgress)PlayerPrefs.GetInt(string.Format(
        "{0}{1}", buttonTypeSaveKey, index), (int)CityCaptureProgress.available);
    }

    public void SaveCityButtonInfo(int index)
    {
        PlayerPrefs.SetFloat(string.Format("{0}{1}", timeSaveKey, index), seconds);
        PlayerPrefs.SetInt(string.Format("{0}{1}", buttonTypeSaveKey, index), (int)captureProgress);
    }
}
