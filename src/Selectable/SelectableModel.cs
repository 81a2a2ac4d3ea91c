/*
 * A tap hands this model to ModelSelectionController.ChangeSelection, which then calls OnSelected
 * or OnDeselected to set or clear the highlight. Highlight, ClearHighlighting and Flash each
 * cancel any running tween before setting a new intensity, so at most one tween drives the
 * highlight. The intensity only switches the highlight renderer on or off; its size has no other
 * effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Selectable
{
    /// <summary>
    /// A vault model: a tap selects it, and its highlight renderer shows while the intensity is
    /// above zero.
    /// </summary>
    public class SelectableModel : MonoBehaviour, ISelectableItem, IPointerClickHandler
    {
        [SerializeField]
        private Renderer _highlight;

        [SerializeField]
        private float _selectedIntensity = 0.012f;

        /// <summary>
        /// Handle of the running ping-pong tween, or null when none is running.
        /// </summary>
        private LTDescr flashingAnimation;

        public SelectableItemType SelectionType
        {
            get { return SelectableItemType.defaultSelection; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ModelSelectionController.Instance.ChangeSelection(this);
        }

        public void OnSelected()
        {
            Highlight(_selectedIntensity);
        }

        public void OnDeselected()
        {
            ClearHighlighting();
        }

        /// <summary>
        /// Ping-pongs the intensity between the two values, one leg every frequency seconds.
        /// </summary>
        public void Flash(float startIntensity, float endIntensity, float frequency)
        {
            StopFlashing();
            SetIntensity(startIntensity);
            // Flash(0, 0.012, 0.5) tweens from 0 up to 0.012 over 0.5 s and back again, looping,
            // and the renderer switches off whenever the value reaches 0, so the highlight blinks.
            flashingAnimation = LeanTween.value(gameObject, SetIntensity, startIntensity, endIntensity, frequency).setLoopPingPong();
        }

        public void Highlight(float intensity)
        {
            StopFlashing();
            SetIntensity(intensity);
        }

        public void ClearHighlighting()
        {
            StopFlashing();
            SetIntensity(0f);
        }

        private void StopFlashing()
        {
            if (flashingAnimation != null)
            {
                // The tween is cancelled by its id and the handle is cleared, so a later stop
                // finds nothing to cancel.
                LeanTween.cancel(flashingAnimation.uniqueId);
                flashingAnimation = null;
            }
        }

        private void SetIntensity(float intensity)
        {
            // Only the sign counts: any intensity above zero turns the renderer on, and zero or
            // below turns it off.
            _highlight.enabled = intensity > 0f;
        }
    }
}
