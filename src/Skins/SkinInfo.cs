/*
 * A clickable tile in a skin panel that mirrors one Skin: its sprites, a fill showing progress
 * toward unlocking, a current/max counter while locked, and a flashing highlight for a newly
 * unlocked skin. CreateSkinInfo loads the SkinInfo prefab from Resources, instantiates it under
 * the given parent, then fills it from the skin. Clicks on unlocked skins go to the
 * ISelectionController found among the parents, which answers through OnSelected and OnDeselected;
 * clicks on locked skins open a dialog instead.
 */
using UnityEngine;
using UnityEngine.UI;
using Selectable;
using System;



namespace Skins
{
    [RequireComponent(typeof(Button))]
    public class SkinInfo : MonoBehaviour, ISelectableItem
    {
        private const string infoName = "SkinInfo";

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private Image skinImage;

        [SerializeField]
        private Image amountImage;

        [SerializeField]
        private Text fillText;

        [SerializeField]
        private Image highlight;

        [SerializeField]
        private float flashingFrequency = 0.5f;

        private Skin infoTarget;

        private LTDescr flashingAnimation;

        private SelectableItemType selectionType;
        private ISelectionController selectionController;


        public Skin InfoTarget
        {
            get { return infoTarget; }
        }
        /// <summary>
        /// Hides the highlight on each enable; for a new tile this runs inside Instantiate, before
        /// InitInfo can start flashing.
        /// </summary>
        private void OnEnable()
        {
            RemoveSelectionFrame();
        }

        private void Awake()
        {
            // Found among the parents, so the tile must be created under a selection controller
            // such as the info panel; otherwise Awake throws.
            selectionController = GetComponentInParent<ISelectionController>();
            if (selectionController == null)
                throw new Exception(string.Format("{0} has no selectionController", gameObject.name));
        }

        public static SkinInfo CreateSkinInfo(Skin infoTarget, RectTransform parent)
        {
            var prefab = Resources.Load<SkinInfo>(infoName);
            var created = Instantiate(prefab, parent);
            created.InitInfo(infoTarget);
            return created;
        }

        private void InitInfo(Skin infoTarget)
        {
            this.infoTarget = infoTarget;
            backgroundImage.sprite = infoTarget.BackgroundSprite;
            skinImage.sprite = infoTarget.Sprite;
            skinImage.fillAmount = infoTarget.AwailabilityPercentage;
            // The counter reads, for example, "2/3" and is hidden once the skin is available.
            if (infoTarget.Awailable)
            {
                amountImage.gameObject.SetActive(false);
            }
            else
            {
                amountImage.gameObject.SetActive(true);
                fillText.text = string.Format("{0}/{1}", infoTarget.CurrentPoints, infoTarget.MaxPoints);
            }
            // Flashes only for a skin that is available and still has unshown points, so this must
            // run before the skin's SetPointsShown clears NewPoints.
            if (infoTarget.NewPoints > 0 && infoTarget.Awailable)
            {
                StartFlashing();
            }

            GetComponent<Button>().onClick.AddListener(OnSkinButtonClick);

        }

        public SelectableItemType SelectionType
        {
            get { return selectionType; }
        }

        /// <summary>
        /// StopFlashing removes the frame, so the frame is added back after it.
        /// </summary>
        public void OnSelected()
        {
            StopFlashing();
            AddSelectionFrame();
        }

        public void OnDeselected()
        {
            RemoveSelectionFrame();
        }

        public void StartFlashing()
        {
            AddSelectionFrame();
            // Ping-pongs the highlight colour between clear and white, each leg lasting
            // flashingFrequency seconds, until StopFlashing cancels it by id.
            flashingAnimation = LeanTween.value(gameObject, OnAnimationUpdated, Color.clear, Color.white, flashingFrequency).setLoopPingPong();
        }

        public void StopFlashing()
        {
            RemoveSelectionFrame();
            if (flashingAnimation != null)
            {
                LeanTween.cancel(flashingAnimation.uniqueId);
                flashingAnimation = null;
            }
            // Leaves the highlight opaque white for when the frame is shown again.
            OnAnimationUpdated(Color.white);
        }

        private void OnAnimationUpdated(Color color)
        {
            highlight.color = color;
        }

        private void AddSelectionFrame()
        {
            highlight.gameObject.SetActive(true);
        }

        private void RemoveSelectionFrame()
        {
            highlight.gameObject.SetActive(false);
        }

        private void OnSkinButtonClick()
        {
            if (infoTarget.Awailable)
            {
                selectionController.ChangeSelection(this);
            }
            else
            {
                ShowNoSkinAllert();
            }
        }
        private void ShowNoSkinAllert()
        {
            string okButtonName = XLocalization.Get("OK");
            // Both dialog buttons use this same callback, which returns true.
            Func<Window, bool> okButtonMethod = new Func<Window, bool>((Window window) => { return true; });

            var messageKey = "NotEnoughSkinPoints";
            var context = new DialogWindowContext(string.Empty, messageKey, okButtonName, string.Empty, okButtonMethod, okButtonMethod);
            WindowManager.Instance.OpenDialogWindow("OneButtonBigDialogWindow", context);
        }
    }
}
