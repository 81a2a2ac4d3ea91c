using UnityEngine;

namespace UIMarker
{
    /// <summary>
    /// The marker's arrow: placed on the marker's side or corner toward the target and turned to
    /// point outward; in the centre it sits below the marker, pointing down at the target.
    /// </summary>
    public class UITargetMarkerArrow : MonoBehaviour
    {
        [SerializeField]
        private float _distance = 50f;

        public UITargetMarkerElementPosition ArrowPosition
        {
            set
            {
                Vector2 direction;
                switch (value)
                {
                    case UITargetMarkerElementPosition.top: direction = new Vector2(0f, 1f); break;
                    case UITargetMarkerElementPosition.left: direction = new Vector2(-1f, 0f); break;
                    case UITargetMarkerElementPosition.right: direction = new Vector2(1f, 0f); break;
                    case UITargetMarkerElementPosition.topLeft: direction = new Vector2(-1f, 1f); break;
                    case UITargetMarkerElementPosition.topRight: direction = new Vector2(1f, 1f); break;
                    case UITargetMarkerElementPosition.botLeft: direction = new Vector2(-1f, -1f); break;
                    case UITargetMarkerElementPosition.botRight: direction = new Vector2(1f, -1f); break;
                    default: direction = new Vector2(0f, -1f); break;
                }
                transform.localPosition = new Vector3(direction.x * _distance, direction.y * _distance, 0f);
                // The arrow image points up at zero rotation.
                transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan2(-direction.x, direction.y) * Mathf.Rad2Deg));
            }
        }
    }
}
