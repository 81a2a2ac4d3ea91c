/*
 * Keeps a UI marker over a world target. Each frame it hides the marker when the target is farther
 * than a set distance from the object tagged Player. Otherwise it maps the target into the parent
 * RectTransform, clamps it inside an inset from the edges, and places the arrow and distance label
 * by the edge or corner it touches. SpawnMarker loads a colored prefab from Resources and assigns
 * the target before Start, which caches the parent rect, child arrow, text and image and finds the
 * player; Update destroys the marker once its target is gone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIMarker
{
    [RequireComponent(typeof(RectTransform))]
    public class UITargetMarker : MonoBehaviour
    {
        /// <summary>
        /// Resource names of the marker prefabs, one per color handled in SpawnMarker;
        /// Resources.Load looks them up in a Resources folder.
        /// </summary>
        const string markerPrefabNameBlue = "UITargetMarkerBlue";
        const string markerPrefabNameRed = "UITargetMarkerRed";
        const string markerPrefabNameYellow = "UITargetMarkerYellow";
        const string markerPrefabNameOrange = "UITargetMarkerOrange";
        const string markerPrefabNamePlayer = "UITargetMarkerPlayer";
        const string markerPrefabNameGreen = "UITargetMarkerGreen";

        [SerializeField]
        private Transform target; // UI marker target
        /// <summary>
        /// Inset from the parent rect edges, in rect units; GetScreenPosition clamps inside it and
        /// UpdateScreenPosition matches against it to tell which edge the marker touches.
        /// </summary>
        [SerializeField]
        private Vector2 screenEdgeOffset = Vector2.zero; // screen edge offset based on screen size
        [SerializeField]
        private Vector3 worldOffset = Vector3.zero; // position offset based on target position
        [SerializeField]
        private Vector2 screenOffset = Vector2.zero; // position offset directly on screen
        [SerializeField]
        private float _hideDistance = 75f; // this marker will be hide when the distance between player and target is greater than hide distance
        /// <summary>
        /// Subtracted only from the displayed distance; hiding compares the raw distance against
        /// _hideDistance.
        /// </summary>
        [SerializeField]
        private float reduceDistanceAmount;

        private Image _image;
        private UITargetMarkerArrow arrow;
        private UITargetMarkerText distanceText;
        /// <summary>
        /// All marker positions are in this rect's units, and local positions are measured from its
        /// center.
        /// </summary>
        private RectTransform parentRect;
        private Transform player;
        /// <summary>
        /// Target-to-player distance from the latest Update, compared against _hideDistance.
        /// </summary>
        private float _distanceToPlayer;
        private Transform _transform;

        /// <summary>
        /// Sets _hideDistance right after instantiation, before Start and the first Update, so the
        /// first visibility check already uses it.
        /// </summary>
        public static UITargetMarker SpawnMarker(RectTransform parent, Transform target, float hideDistance, float reduceDistanceAmount = 0f, UITargerMarkerColor color = UITargerMarkerColor.blue)
        {
            UITargetMarker marker = SpawnMarker(parent, target, reduceDistanceAmount, color);
            marker._hideDistance = hideDistance;
            
            return marker;
        }
        public static UITargetMarker SpawnMarker(RectTransform parent, Transform target, float reduceDistanceAmount = 0f, UITargerMarkerColor color = UITargerMarkerColor.blue)
        {
            string markerPath = string.Empty;
            // Chooses the prefab name for the requested color; the instance is parented to the
            // given rect, which Start later reads as parentRect.
            switch (color)
            {
                case UITargerMarkerColor.blue:
                    markerPath = markerPrefabNameBlue;
                    break;
                case UITargerMarkerColor.red:
                    markerPath = markerPrefabNameRed;
                    break;
                case UITargerMarkerColor.yellow:
                    markerPath = markerPrefabNameYellow;
                    break;
                case UITargerMarkerColor.orange:
                    markerPath = markerPrefabNameOrange;
                    break;
                case UITargerMarkerColor.green:
                    markerPath = markerPrefabNameGreen;
                    break;
                case UITargerMarkerColor.player:
                    markerPath = markerPrefabNamePlayer;
                    break;
            }

            UITargetMarker markerPrefab = Resources.Load<UITargetMarker>(markerPath);
            UITargetMarker markerInstance = UITargetMarker.Instantiate(markerPrefab, parent);
            markerInstance.transform.SetParent(parent);
            // Assigned before Start runs, so Start's first UpdateScreenPosition already has a
            // target.
            markerInstance.target = target;
            markerInstance.reduceDistanceAmount = reduceDistanceAmount;

            return markerInstance;
        }

        void Start()
        {
            parentRect = transform.parent.GetComponent<RectTransform>(); // parent on screen space should always be rect transform

            // Arrow and text are found among the children; UpdateScreenPosition and
            // UpdateDistanceText set them without null checks, so the prefab has to contain both.
            arrow = GetComponentInChildren<UITargetMarkerArrow>();
            distanceText = GetComponentInChildren<UITargetMarkerText>();

            _image = GetComponent<Image>();
            _transform = transform;

            // Order matters: parentRect must be cached before UpdateScreenPosition, and the player
            // found before UpdateDistanceText can show a distance.
            FindPlayer();
            UpdateScreenPosition();
            UpdateDistanceText();
        }

        void Update()
        {
            // A destroyed target compares equal to null in Unity, so the marker removes itself
            // once its target is destroyed.
            if (target == null)
            {
                Destroy(gameObject);
                return;
            }

            // Without a player there is nothing to measure; the lookup is retried every frame and
            // the marker keeps its last position until one is found.
            if (player == null)
            {
                FindPlayer();
                return;
            }

            _distanceToPlayer = Vector3.Distance(target.position, player.position);

            // Beyond _hideDistance the image, label and arrow are hidden and position updates are
            // skipped; the GameObject stays active, so Update keeps running and can show them
            // again.
            if (_distanceToPlayer > _hideDistance)
            {
                _image.enabled = false;
                if (distanceText != null)
                {
                    distanceText.gameObject.SetActive(false);
                }
                if (arrow != null)
                {
                    arrow.gameObject.SetActive(false);
                }

                return;
            }
            else
            {
                _image.enabled = true;
                if (distanceText != null)
                {
                    distanceText.gameObject.SetActive(true);
                }
                if (arrow != null)
                {
                    arrow.gameObject.SetActive(true);
                }
            }

            UpdateScreenPosition();
            UpdateDistanceText();
        }

        void UpdateScreenPosition()
        {
            var newPos = target.transform.position + worldOffset;

            // Camera-local z is positive for points in front of the main camera and zero or
            // negative for points behind it.
            Vector3 cameraLocalPos = Camera.main.transform.InverseTransformPoint(newPos);

            if (cameraLocalPos.z > 0) //For objects in front of camera
            {
                transform.localPosition = GetScreenPosition(newPos);
            }
            else //For objects behind camera
            {
                // For objects behind camera calculating based on virtual point as it is in front of camera to fix objects moving to opposite side problem.
                cameraLocalPos.z = -cameraLocalPos.z;
                newPos = Camera.main.transform.TransformPoint(cameraLocalPos);
                var newLocalPos = GetScreenPosition(newPos);

                // The mirrored point is pinned to the left or right edge by the side it projected
                // onto; with width 1920 and edge offset 50 it lands at x = -910 or 910, while y
                // keeps its clamped projected value.
                if (newLocalPos.x < 0)
                {
                    newLocalPos.x = screenEdgeOffset.x - (parentRect.rect.width / 2);
                }
                else
                {
                    newLocalPos.x = (parentRect.rect.width / 2) - screenEdgeOffset.x;
                }

                transform.localPosition = newLocalPos;
            }


            // Converts the center-based local position back to bottom-left-based rect units and
            // rounds, so edges match within one unit: x = -910 with width 1920 gives 50, equal to
            // an edge offset of 50, meaning the left edge.
            var markerX = Mathf.Round(transform.localPosition.x + parentRect.rect.width / 2);
            var markerY = Mathf.Round(transform.localPosition.y + parentRect.rect.height / 2);

            //Updating arrow position
            if (Mathf.Abs(markerY - screenEdgeOffset.y) < 1) //arrow on the bottom of screen
            {
                // Bottom is tested before the sides, so a marker in a bottom corner is resolved
                // here as botLeft or botRight.
                if (Mathf.Abs(markerX - screenEdgeOffset.x) < 1)
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.botLeft;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
                else if (Mathf.Abs(markerX - parentRect.rect.width + screenEdgeOffset.x) < 1)
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.botRight;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
                else
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.bottom;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
            }
            else if (Mathf.Abs(markerX - screenEdgeOffset.x) < 1) //arrow at left of screen
            {
                if (Mathf.Abs(markerY - screenEdgeOffset.y) < 1)
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.botLeft;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
                else if (Mathf.Abs(markerY - parentRect.rect.height + screenEdgeOffset.y) < 1)
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.topLeft;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
                else
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.left;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
            }
            else if (Mathf.Abs(markerX - parentRect.rect.width + screenEdgeOffset.x) < 1) //arrow at right of screen
            {
                if (Mathf.Abs(markerY - screenEdgeOffset.y) < 1)
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.botRight;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
                else if (Mathf.Abs(markerY - parentRect.rect.height + screenEdgeOffset.y) < 1)
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.topRight;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
                else
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.right;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
            }
            else if (Mathf.Abs(markerY - parentRect.rect.height + screenEdgeOffset.y) < 1) //arrow at top of screen
            {
                if (Mathf.Abs(markerX - screenEdgeOffset.x) < 1)
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.topLeft;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
                else if (Mathf.Abs(markerX - parentRect.rect.width + screenEdgeOffset.x) < 1)
                {
                    arrow.ArrowPosition = UITargetMarkerElementPosition.topRight;
                    distanceText.TextPosition = UITargetMarkerElementPosition.top;
                }
                else
                {
                    // The top edge away from the corners is the only case that puts the label
                    // below the marker; every other case puts it above.
                    arrow.ArrowPosition = UITargetMarkerElementPosition.top;
                    distanceText.TextPosition = UITargetMarkerElementPosition.bottom;
                }
            }
            else //arrow in central
            {
                // Not on any edge: the target projects inside the inset area, so the arrow takes
                // its central position.
                arrow.ArrowPosition = UITargetMarkerElementPosition.central;
                distanceText.TextPosition = UITargetMarkerElementPosition.top;
            }

        }

        void UpdateDistanceText()
        {
            if (player != null)
            {
                var distance = (player.position - target.transform.position).magnitude;
                // Raw distance minus reduceDistanceAmount, kept between 1 and 999999: 10.4 minus 2
                // shows 8.4, while 1.5 minus 2 shows 1.
                var displayDistance = Mathf.Clamp(distance - reduceDistanceAmount, 1, 999999);

                distanceText.SetDistanceText(displayDistance);
            }
            else
            {
                // Only Start reaches this branch without a player, since Update returns early
                // until one is found; no text is set on this call.
                FindPlayer();
            }
        }

        void FindPlayer()
        {
            // Looks up the object tagged Player; when none exists, player keeps its current value.
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");

            if (playerObject != null)
            {
                player = playerObject.transform;
            }
        }

        Vector3 GetScreenPosition(Vector3 worldPosition)
        {
            // WorldToScreenPoint gives pixels of the actual screen; dividing by Screen size and
            // multiplying by the rect size rescales them, so pixel x 960 on a 1920-wide screen
            // with a 1280-wide rect becomes 640.
            Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPosition);


            Vector3 anchorPos = new Vector3(screenPos.x / Screen.width, screenPos.y / Screen.height, 0);
            screenPos = new Vector3(anchorPos.x * parentRect.rect.width, anchorPos.y * parentRect.rect.height, 0);

            float clampedX;
            float clampedY;
            float clampedZ;

            if (screenPos.z >= 0)
            {
                // Adds screenOffset, then clamps inside the rect inset by screenEdgeOffset on each
                // side: with width 1920, offset 50 and projected x 2000 the result is 1870.
                clampedX = Mathf.Clamp(screenPos.x + screenOffset.x, screenEdgeOffset.x, parentRect.rect.width - screenEdgeOffset.x);
                clampedY = Mathf.Clamp(screenPos.y + screenOffset.y, screenEdgeOffset.y, parentRect.rect.height - screenEdgeOffset.y);
                clampedZ = 0;
            }
            else
            {
                screenPos = -screenPos;

                clampedX = Mathf.Clamp(screenPos.x + screenOffset.x, screenEdgeOffset.x, parentRect.rect.width - screenEdgeOffset.x);
                clampedY = Mathf.Clamp(screenPos.y + screenOffset.y, screenEdgeOffset.y, parentRect.rect.height - screenEdgeOffset.y);
                clampedZ = 0;
            }

            // Moves the origin to the rect center so the result can be used directly as
            // localPosition; 1870 becomes 910 for width 1920.
            return new Vector3(clampedX - (parentRect.rect.width / 2), clampedY - (parentRect.rect.height / 2), clampedZ);
        }

        void OnEnable()
        {
            // During Instantiate, Unity calls OnEnable before Start, when distanceText and arrow
            // are still null, so these checks skip them; later re-enables show both again.
            if (distanceText != null)
            {
                distanceText.gameObject.SetActive(true);
            }
            if (arrow != null)
            {
                arrow.gameObject.SetActive(true);
            }
        }

        void OnDisable()
        {
            // Disabling only this component also stops Update; the child label and arrow are
            // hidden here, while the image keeps its last enabled state.
            if (distanceText != null)
            {
                distanceText.gameObject.SetActive(false);
            }
            if (arrow != null)
            {
                arrow.gameObject.SetActive(false);
            }
        }
    }
}
