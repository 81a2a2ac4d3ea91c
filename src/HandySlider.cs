/*
 * Wraps a UI Slider so that value changes are animated with LeanTween instead of jumping. SetValue
 * stores a new target and starts a fill tween plus a fade-in, fade-out highlight, but it is
 * ignored while an earlier animation runs. PushValue cancels any running animation and snaps the
 * bar straight to the target. The animating flag is set when a tween starts. It is cleared, and
 * OnValueSettingEnded is raised, when the tween finishes or is stopped. Subclasses change the fill
 * path by overriding UpdateSlider.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HandySlider : MonoBehaviour
{
    /// <summary>
    /// Holds the target value. The displayed position lives in Slider.value and lags behind this
    /// during a tween.
    /// </summary>
    private float value;
    private bool animating;

    private Slider slider;

    [SerializeField]
    protected Image sliderHighlight;
    protected LTDescr fillAnimation;
    protected LTDescr highlightAnimation;

    [SerializeField]
    protected float sliderHighlightingTime = 1f;
    [SerializeField]
    protected float sliderAnimationTime = 3f;

    public float Value
    {
        get { return value; }
    }

    public void SetValue(float newValue)
    {
        // A call made mid-animation is dropped, not queued.
        if (!Animating)
        {
            value = newValue;
            UpdateValue(false);
        }
    }

    public bool Animating
    {
        get { return animating; }
    }

    public void PushValue(float newValue)
    {
        if (Animating)
        {
            StopAnimations();
        }

        value = newValue;
        // force skips the tween and the highlight. In this path OnValueSettingEnded is raised only
        // through StopFillAnimation.
        UpdateValue(true);
    }

    public event Action OnValueSettingEnded;

    protected Slider Slider
    {
        get
        {
            if (slider == null)
            {
                InitSlider();
            }

            return slider;
        }
    }

    protected virtual void Awake()
    {
        InitSlider();
        // The highlight stays hidden until HighlightSlider shows it for the length of one pulse.
        DeactivateHighlight();
    }

    protected void InitSlider()
    {
        slider = GetComponent<Slider>();
    }

    protected void DeactivateHighlight()
    {
        if (sliderHighlight != null)
        {
            sliderHighlight.gameObject.SetActive(false);
        }
    }

    protected virtual void UpdateValue(bool force)
    {
        UpdateSlider(force);
    }

    protected virtual void UpdateSlider(bool force)
    {
        float oldValue = Value;
        if (!force)
        {
            OnSettingStarted();
            // Duration scales with distance: with sliderAnimationTime 3, moving from 0.2 to 0.5
            // takes 0.9 s.
            float fillTime = sliderAnimationTime * Mathf.Abs(oldValue - Slider.value);

            fillAnimation = LeanTween.value(gameObject, OnSettingUpdated, Slider.value, oldValue, fillTime)
                .setIgnoreTimeScale(true)
                .setOnComplete(() => {
                    OnSettingEnded();
                });

            HighlightSlider();
        }
        else
        {
            Slider.value = oldValue;
        }
    }

    protected virtual void HighlightSlider()
    {
        if (sliderHighlight != null)
        {
            sliderHighlight.gameObject.SetActive(true);

            var initialAlpha = sliderHighlight.color.a;
            float startAlpha = 0;
            float midPointAlpha = 1.0f;

            SetHighlightAlpha(startAlpha);
            highlightAnimation = LeanTween.value(gameObject, SetHighlightAlpha, startAlpha, midPointAlpha, sliderHighlightingTime)
                .setIgnoreTimeScale(true)
                .setOnComplete(() =>
            {
                // Reassigned to the second leg, so StopHighLightAnimation cancels whichever leg is
                // running.
                highlightAnimation = LeanTween.value(gameObject, SetHighlightAlpha, midPointAlpha, startAlpha, sliderHighlightingTime)
                    .setIgnoreTimeScale(true)
                    .setOnComplete(() =>
                    {
                        SetHighlightAlpha(initialAlpha);
                        sliderHighlight.gameObject.SetActive(false);
                    });
            });
        }
    }

    protected virtual void SetHighlightAlpha(float newAlpha)
    {
        sliderHighlight.color = new Color(sliderHighlight.color.r, sliderHighlight.color.g, sliderHighlight.color.b, newAlpha);

        var outline = sliderHighlight.GetComponent<Outline>();

        if (outline != null)
        {
        // The outline takes the image's colour at half the alpha, so a full highlight gives the
        // outline an alpha of 0.5.
        outline.effectColor = new Color(sliderHighlight.color.r, sliderHighlight.color.g, sliderHighlight.color.b, newAlpha / 2);
        }
    }

    protected virtual void StopAnimations()
    {
        StopHighLightAnimation();
        StopFillAnimation();
    }

    protected virtual void StopFillAnimation()
    {
        // PushValue calls this only while Animating is true, and that flag is set in the same
        // UpdateSlider call that assigns fillAnimation.
        LeanTween.cancel(fillAnimation.uniqueId);

        OnSettingEnded();
    }

    protected virtual void StopHighLightAnimation()
    {
        if (highlightAnimation != null)
        {
            LeanTween.cancel(highlightAnimation.uniqueId);
        }

        if (sliderHighlight != null)
        {
            SetHighlightAlpha(0);
            sliderHighlight.gameObject.SetActive(false);
        }
    }

    protected virtual void OnSettingStarted()
    {
        animating = true;
    }

    protected virtual void OnSettingUpdated(float newValue)
    {
        Slider.value = newValue;
    }

    protected virtual void OnSettingEnded()
    {
        animating = false;

        if (OnValueSettingEnded != null)
        {
            OnValueSettingEnded();
        }
    }
}
