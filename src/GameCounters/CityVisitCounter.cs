/*
 * Counts scene starts in PlayerPrefs, stopping at a stored count of 1000, and sends an analytics
 * event on the second through fifth visits.
 */
using UnityEngine;

namespace GameCounters
{
    public class CityVisitCounter : MonoBehaviour
    {
        private const string cityVisitKey = "CityVisits";

        private void Start()
        {
            var prevCityVisits = GetCityVisits();
            if (prevCityVisits < 1000)
            {
                SetCityVisits(prevCityVisits + 1);
            }

            // A previous count of 1 through 4 sends start_city_2 through start_city_5. A count of
            // 0 (the first visit) or 5 and above sends nothing.
            if (prevCityVisits < 5 && prevCityVisits > 0)
            {
                MediatorUnityAnalytics.SendEvent("start_city_" + (prevCityVisits + 1), null, true);
            }
        }

        public static int GetCityVisits()
        {
            return PlayerPrefs.GetInt(cityVisitKey, 0);
        }

        private void SetCityVisits(int amount)
        {
            PlayerPrefs.SetInt(cityVisitKey, amount);
        }
    }
}
