/*
 * Shows one step of a progress row as a sprite whose look follows a three-way status. Passed steps
 * are drawn at 0.4 alpha, and active and future steps are drawn opaque. Entering the active status
 * also pulses the GameObject's Outline. The Image is fetched lazily on first use. SetStatus acts
 * only when the status actually changes, so calling it every frame is cheap.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ChildImageStatus
{
    passed,
    active,
    future
}

public class ChildImage : MonoBehaviour
{
    private Image image;

    [SerializeField] private Sprite futureSprite;
    [SerializeField] private Sprite activeSprite;
    [SerializeField] private Sprite passedSprite;
    [SerializeField] private float highlightingTime = 1f;

    /// <summary>
    /// Starts as active, so a first SetStatus(active) call changes nothing and does not trigger the
    /// highlight.
    /// </summary>
    private ChildImageStatus status = ChildImageStatus.active;

    public Image Image
    {
        get
        {
            if (image == null)
            {
                InitImage();
            }
            return image;
        }
    }

    private void InitImage()
    {
        image = GetComponent<Image>();
    }

    public void SetStatus(ChildImageStatus newStatus)
    {
        if (newStatus != status)
        {
            status = newStatus;

            switch (newStatus)
            {
                case ChildImageStatus.passed:
                    {
                        Image.sprite = passedSprite;
                        // Only the alpha changes, so the tint set in the editor is kept.
                        Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, 0.4f);

                        break;
                    }

                case ChildImageStatus.active:
                    {
                        Image.sprite = activeSprite;
                        Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, 1f);

                        HighlightChildImage();

                        break;
                    }

                case ChildImageStatus.future:
                    {
                        Image.sprite = futureSprite;
                        Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, 1f);

                        break;
                    }
            }
        }
    }

    private void HighlightChildImage()
    {
        var outline = GetComponent<Outline>();
        outline.enabled = true;

        var initialAlpha = outline.effectColor.a;
        float startAlpha = 0;
        float midPointAlpha = 1.0f;

        SetHighlightAlpha(startAlpha);

        // Fades in over highlightingTime, then back out over the same time. setIgnoreTimeScale
        // keeps the tween running when Time.timeScale is 0. The last step restores the outline's
        // original alpha and disables it.
        LeanTween.value(gameObject, SetHighlightAlpha, startAlpha, midPointAlpha, highlightingTime)
            .setIgnoreTimeScale(true)
            .setOnComplete(() =>
            {
                LeanTween.value(gameObject, SetHighlightAlpha, midPointAlpha, startAlpha, highlightingTime)
                    .setIgnoreTimeScale(true)
                    .setOnComplete(() =>
                    {
                        outline.effectColor = new Color(outline.effectColor.r, outline.effectColor.g, outline.effectColor.b, initialAlpha);
                        outline.enabled = false;
                    });
            });

    }

    private void SetHighlightAlpha(float newAlpha)
    {
        var outline = GetComponent<Outline>();
        // The outline alpha is half the tweened value, so the rise from 0 to 1 takes the outline
        // from 0 to 0.5.
        outline.effectColor = new Color(outline.effectColor.r, outline.effectColor.g, outline.effectColor.b, newAlpha / 2);
    }
}
