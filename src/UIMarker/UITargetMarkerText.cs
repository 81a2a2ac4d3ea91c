/*
 * Places the label below the marker only for bottom, above it for every other position, and writes
 * the distance rounded to a whole number.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIMarker
{
    /// <summary>
    /// The marker's distance label, above or below the marker.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class UITargetMarkerText : MonoBehaviour
    {
        [SerializeField]
        private float _distance = 60f;

        public UITargetMarkerElementPosition TextPosition
        {
            set
            {
                float y = value == UITargetMarkerElementPosition.bottom ? -_distance : _distance;
                transform.localPosition = new Vector3(0f, y, 0f);
            }
        }

        public void SetDistanceText(float distance)
        {
            // Mathf.Round rounds halves to even, so 2.5 shows 2 and 3.5 shows 4.
            GetComponent<Text>().text = Mathf.Round(distance).ToString();
        }
    }
}
