/*
 * Waits until `showTime` has passed after `InitEffect` enables the component, then spawns a single
 * UI marker pointing at `target`. `Update` keeps checking readiness until the marker exists.
 * `FinishEffect` destroys the marker and disables the component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FirstExperienceController
{
    public class AddUIMarker : MonoBehaviour
    {
        [SerializeField] private Transform target;
        [SerializeField] private UIMarker.UITargerMarkerColor color;
        [SerializeField] private float showTime;
        /// <summary>
        /// Grows by `Time.deltaTime` on each readiness check until it reaches `showTime`.
        /// </summary>
        private float currentShowTime;
        [SerializeField] private float reduceDistanceAmount = 10f;
        private UIMarker.UITargetMarker marker;
        private bool ready;
        /// <summary>
        /// Guards both `SpawnMarker` and `FlushMarker`, so only one marker exists at a time and
        /// `Destroy` runs only on a spawned one.
        /// </summary>
        private bool markerShown;

        public void InitEffect()
        {
            enabled = true;
            InitParams();
            UpdateReady();
            if (ready)
            {
                SpawnMarker();
            }
        }

        public void FinishEffect()
        {
            FlushMarker();
            enabled = false;
        }

        private void Update()
        {
            if (!markerShown)
            {
                UpdateReady();
                if (ready)
                {
                    SpawnMarker();
                }
            }
        }

        private void InitParams()
        {
        }

        private void SpawnMarker()
        {
            if (!markerShown)
            {
                // Needs a `RectTransform` on this GameObject; the returned marker is kept so
                // `FlushMarker` can destroy its GameObject.
                marker = UIMarker.UITargetMarker.SpawnMarker(GetComponent<RectTransform>(), target, reduceDistanceAmount, color);
                markerShown = true;
            }
        }

        private void FlushMarker()
        {
            if (markerShown)
            {
                Destroy(marker.gameObject);
                markerShown = false;
            }
        }

        private void UpdateReady()
        {
            // Example: with `showTime` 1.5 and 0.5-second frames, the checks add 0.5, 1.0, 1.5,
            // and the fourth check sets `ready`.
            if (currentShowTime>=showTime)
            {
                ready = true;
            }
            else
            {
                currentShowTime += Time.deltaTime;
            }
        }
    }
}
