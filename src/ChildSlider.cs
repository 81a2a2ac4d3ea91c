/*
 * A progress slider that also drives a row of ChildImage markers, with one more marker than there
 * are child levels. When the target is below the shown value, the fill animation runs the bar to
 * its maximum and then restarts it from its minimum. Otherwise it fills straight up. These tweens
 * ignore time scale. Every frame it counts how many level thresholds the shown value has passed,
 * and from that count gives each marker its passed, active or future status.
 */
using UnityEngine;

public class ChildSlider : HandySlider
{
    [SerializeField]
    private ChildImage[] childImages;

    protected override void Awake()
    {
        base.Awake();
        ValidateSliderData();
    }

    protected override void UpdateValue(bool force)
    {
        UpdateSlider(force);
    }

    private void Update()
    {
        UpdateChildImage();
    }

    protected override void UpdateSlider(bool force)
    {
        float oldValue = Value;
        if (!force)
        {
            OnSettingStarted();

            // Value already holds the new target here, so oldValue is the destination, not the
            // previous value.
            if (oldValue < Slider.value)
            {
                // Example with sliderAnimationTime 3 on a 0 to 1 range: shown 0.8 and target 0.3
                // give 3 × 0.2 = 0.6 s up to the maximum, then 3 × 0.3 = 0.9 s from the minimum to
                // the target.
                float firstLineFillTime = sliderAnimationTime * (Slider.maxValue - Slider.value);
                float nextLineFillTime = sliderAnimationTime * (oldValue - Slider.minValue);

                fillAnimation = LeanTween.value(gameObject, OnSettingUpdated, Slider.value, Slider.maxValue, firstLineFillTime)
                    .setIgnoreTimeScale(true)
                    .setOnComplete(() =>
                        {
                            LeanTween.value(gameObject, OnSettingUpdated, Slider.minValue, oldValue, nextLineFillTime)
                            .setIgnoreTimeScale(true)
                            .setOnComplete(() =>
                            {
                                OnSettingEnded();
                            });
                        });
            }
            else
            {
                float fillTime = sliderAnimationTime * (oldValue - Slider.value);
                fillAnimation = LeanTween.value(gameObject, OnSettingUpdated, Slider.value, oldValue, fillTime)
                    .setIgnoreTimeScale(true)
                    .setOnComplete(() => OnSettingEnded());
            }

            HighlightSlider();
        }
        else
        {
            Slider.value = oldValue;
        }
    }

    private void UpdateChildImage()
    {
        var activeIndex = 0;

        var levelLimit = GameData.Instance.GetRequiredEnergyCount(GameData._childLevels);

        for (int i = 0; i < GameData._childLevels; i++)
        {
            // Each level's requirement is scaled by the top level's requirement. A level counts
            // once the shown value is strictly above its scaled threshold.
            if (Slider.value > GameData.Instance.GetRequiredEnergyCount(i) / levelLimit)
            {
                activeIndex++;
            }
        }

        for (int i = 0; i < childImages.Length; i++)
        {
            // The three checks below cover every index, so this initial value is always
            // overwritten.
            var status = ChildImageStatus.passed;

            if (i < activeIndex)
            {
                status = ChildImageStatus.passed;
            }

            if (i == activeIndex)
            {
                status = ChildImageStatus.active;
            }

            if (i > activeIndex)
            {
                status = ChildImageStatus.future;
            }

            childImages[i].SetStatus(status);
        }
    }

    private void ValidateSliderData()
    {
        // One more image than levels is required, because the active index counted in
        // UpdateChildImage runs from 0 up to _childLevels. A mismatch is only logged.
        if (childImages.Length == GameData._childLevels + 1)
        {
            Debug.Log("ChildSlider validated successfully");
        }
        else
        {
            Debug.LogError("ChildSlider has invalid length");
        }
    }
}
