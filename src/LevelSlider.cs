/*
 * Slider variant whose fill wraps around when the target is below the shown value: it animates up
 * to the maximum, then from the minimum to the target. Otherwise it fills straight up to the
 * target. Unlike ChildSlider, these tweens do not ignore time scale, so they slow down or stop
 * with Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSlider : HandySlider
{
    protected override void UpdateSlider(bool force)
    {
        float oldValue = Value;
        if (!force)
        {
            OnSettingStarted();

            if (oldValue < Slider.value)
            {
                float firstLineFillTime = sliderAnimationTime * (Slider.maxValue - Slider.value);
                float nextLineFillTime = sliderAnimationTime * (oldValue - Slider.minValue);

                fillAnimation = LeanTween.value(gameObject, OnSettingUpdated, Slider.value, Slider.maxValue, firstLineFillTime)
                    .setOnComplete(() =>
                    {
                        LeanTween.value(gameObject, OnSettingUpdated, Slider.minValue, oldValue, nextLineFillTime)
                            .setOnComplete(() =>
                            {
                                // OnSettingEnded runs only after the second leg, so Animating
                                // stays true across the wrap.
                                OnSettingEnded();
                            });
                    });
            }
            else
            {
                float fillTime = sliderAnimationTime * (oldValue - Slider.value);
                fillAnimation = LeanTween.value(gameObject, OnSettingUpdated, Slider.value, oldValue, fillTime)
                    .setOnComplete(() => OnSettingEnded());
            }

            HighlightSlider();
        }
        else
        {
            Slider.value = oldValue;
        }
    }
}
