/*
 * Drives a HandySlider to a target value as one step of an action sequence. With force set, it
 * pushes the value at once and finishes; otherwise it sets the value and finishes when the slider
 * raises OnValueSettingEnded. Pause freezes the slider at its current value and drops the
 * subscription, Resume heads for the target again, and FastFinish jumps straight to it.
 */
using UnityEngine;

namespace GameAction
{
    public class AnimateHandySlider : GameAction
    {
        [SerializeField] private HandySlider slider = null;

        [SerializeField] private bool force = false;

        [SerializeField] private float sliderValue = 0;

        /// <summary>
        /// Overwrites the serialized target so a caller can choose it just before Execute.
        /// </summary>
        public void InitAnimationValue(float newValue)
        {
            sliderValue = newValue;
        }

        public override void Execute()
        {
            base.Execute();
            if (force)
            {
                slider.PushValue(sliderValue);
                Finish();
            }
            else
            {
                slider.SetValue(sliderValue);
                SubscribeToSettingEnd();
            }
        }

        private void SubscribeToSettingEnd()
        {
            slider.OnValueSettingEnded += CorrectlyFinished;
        }

        private void UnsubscribeFromSettingEnd()
        {
            slider.OnValueSettingEnded -= CorrectlyFinished;
        }

        public override void Pause()
        {
            UnsubscribeFromSettingEnd();
            slider.PushValue(slider.Value);
            base.Pause();
        }

        public override void Resume()
        {
            SubscribeToSettingEnd();
            slider.SetValue(sliderValue);
            base.Resume();
        }

        public override void FastFinish()
        {
            UnsubscribeFromSettingEnd();
            slider.PushValue(sliderValue);
            base.FastFinish();
        }

        private void CorrectlyFinished()
        {
            // Unsubscribing first keeps a later setting end from finishing this action again.
            UnsubscribeFromSettingEnd();
            Finish();
        }
    }
}
