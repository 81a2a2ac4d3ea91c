/*
 * Shows a child image, moves it to the end transform over animationTime with LeanTween ignoring
 * time scale, then puts it back at its start, hides it and finishes. The current tween is kept so
 * that a new Execute or FastFinish can cancel it and restore the image first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameAction
{
    public class ChildImageAnimation : GameAction
    {
        [SerializeField] private Image childImage = null;
        [SerializeField] private Transform animationEnd = null;
        [SerializeField] private float animationTime = 3;

        private Vector3 initialAnimationImagePosition = Vector3.zero;
        private LTDescr currentAnimation = null;

        public override void Execute()
        {
            base.Execute();
            PlayChildGrownAnimation();
        }

        private void PlayChildGrownAnimation()
        {
            ForceEndAnimation();

            childImage.gameObject.SetActive(true);
            // The start is read after any earlier tween is undone, so it is the resting position
            // and not a mid-move one.
            initialAnimationImagePosition = childImage.transform.position;

            currentAnimation = LeanTween.move(childImage.gameObject, animationEnd.position, animationTime).setIgnoreTimeScale(true).setOnComplete(()=> 
                {
                    OnEndAnimation();
                    Finish();
                });
        }

        public override void FastFinish()
        {
            ForceEndAnimation();
            base.FastFinish();
        }

        private void ForceEndAnimation()
        {
            if (currentAnimation != null)
            {
                LeanTween.cancel(currentAnimation.uniqueId);
                OnEndAnimation();
            }
        }

        private void OnEndAnimation()
        {
            childImage.transform.position = initialAnimationImagePosition;
            childImage.gameObject.SetActive(false);
            currentAnimation = null;
        }
    }
}
