/*
 * Mirrors a UI element horizontally when it would spill past its parent's width, then mirrors its
 * Text children back so their glyphs still read normally.
 */
using Maps;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class Fitter : MonoBehaviour
{
    private RectTransform rect;

    private void InitFitterParams()
    {
        rect = GetComponent<RectTransform>();
    }

    private bool Fits()
    {
        if (rect == null)
        {
            InitFitterParams();
        }
        bool result = true;
        RectTransform canvasRect = transform.parent.GetComponent<RectTransform>();

        // Bounds are measured from the parent's center: a parent 800 wide gives limits of ±400, so
        // x 300 with width 150 ends at 450 and fails.
        if (rect.localPosition.x + rect.rect.width > canvasRect.rect.width / 2)
        {
            result = false;
        }

        if (rect.localPosition.x < -canvasRect.rect.width / 2)
        {
            result = false;
        }

        return result;
    }

    public void Fit()
    {
        if (Fits() == false)
        {
            // A later call that still finds no fit negates x again, which undoes this flip.
            rect.localScale = new Vector3(-rect.localScale.x, rect.localScale.y, rect.localScale.z);

            var childs = GetComponentsInChildren<Text>();
            foreach (var child in childs)
            {
                Transform childTransform = child.transform;
                childTransform.localScale = new Vector3(-childTransform.localScale.x, childTransform.localScale.y, childTransform.localScale.z);
            }
        }
    }
}
