using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every city's CityData, saved by index, and runs their capture timers even while the map
/// window is closed.
/// </summary>
public class WorldMapManager : MonoBehaviour
{
    private static WorldMapManager _instance;

    [SerializeField]
    private int _citiesCount = 3;

    private List<CityData> cities = new List<CityData>();

    public static WorldMapManager Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
        for (int i = 0; i < _citiesCount; i++)
        {
            var city = new CityData();
            city.LoadCityButtonInfo(i);
            // Leaving available starts a capture, which takes CityCaptureTime seconds.
            city.OnCityCaptured += () => city.Seconds = GameData.Instance.CityCaptureTime;
            cities.Add(city);
        }
    }

    /// <summary>
    /// Unscaled, so a pausing window does not stop the captures.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < cities.Count; i++)
        {
            cities[i].UpdateCityData(Time.unscaledDeltaTime);
            cities[i].SaveCityButtonInfo(i);
        }
    }

    public CityData GetCityData(int index)
    {
        return cities[index];
    }

    /// <summary>
    /// Cities whose reward has been collected.
    /// </summary>
    public int GetCapturedCount()
    {
        return cities.FindAll(x => x.CaptureProgress == CityCaptureProgress.done).Count;
    }

    /// <summary>
    /// Cities captured whose reward still waits.
    /// </summary>
    public int GetRewardedCound()
    {
        return cities.FindAll(x => x.CaptureProgress == CityCaptureProgress.captured).Count;
    }
}
