/*
 * Drives the buttons of a model-detail screen: it tracks the selected model's SkinnedObject as
 * target, shows its skin panel through SkinUI, and lets the player step to the next or previous
 * model or leave. Start reads the current selection once and then keeps target in step by
 * subscribing SetTarget to ModelSelectionController.OnSelectionChanged.
 */
using UnityEngine;
using Skins;
using Selectable;
using UnityEngine.UI;


namespace Skins
{
    public class ModelDescriptionWindow : MonoBehaviour
    {
        private SkinnedObject target;

        [SerializeField]
        private Button nextButton;

        [SerializeField]
        private Button previousButton;

        [SerializeField]
        private Button backButton;

        [SerializeField]
        private AudioClip _changeSkinSound;

        private void Start()
        {
            SetTarget(ModelSelectionController.Instance.Selected);

            ShowTargetInfo();


            InitCommandButtons();

            ModelSelectionController.Instance.OnSelectionChanged += SetTarget;

            SoundPlayer.Instance.Play(_changeSkinSound);
        }

        /// <summary>
        /// A null selection leaves target unchanged, so after Back clears the selection the last
        /// model stays as target.
        /// </summary>
        private void SetTarget(ISelectableItem selected)
        {
            if (selected != null)
                target = (selected as SelectableModel).GetComponent<SkinnedObject>();
        }

        private void ShowTargetInfo()
        {
            SkinUI.Instance.ShowSkinnedObjectInfo(target);
        }

        private void InitCommandButtons()
        {
            nextButton.onClick.AddListener(Next);
            previousButton.onClick.AddListener(Previous);
            backButton.onClick.AddListener(Back);
        }

        private void Next()
        {
            ModelSelectionController.Instance.SelectNext();
            UpdateInfo();
        }

        private void Previous()
        {
            ModelSelectionController.Instance.SelectPrevious();
            UpdateInfo();
        }

        private void Back()
        {
            SoundPlayer.Instance.Play(_changeSkinSound);
            ModelSelectionController.Instance.ChangeSelection(null);
        }

        /// <summary>
        /// Closes before showing so only one panel exists; it shows whatever target holds, and
        /// target is updated only through the selection-changed subscription.
        /// </summary>
        private void UpdateInfo()
        {
            SkinUI.Instance.CloseSkinnedObjectInfo();
            SkinUI.Instance.ShowSkinnedObjectInfo(target);
            SoundPlayer.Instance.Play(_changeSkinSound);
        }
    }
}
