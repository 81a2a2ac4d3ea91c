using UnityEngine;
using UnityEngine.UI;

// Lights its highlight graphic while this component is enabled.
public class HighlightImage : MonoBehaviour
{
    [SerializeField] private Graphic _highlight;

    private void OnEnable()
    {
        _highlight.enabled = true;
    }

    private void OnDisable()
    {
        _highlight.enabled = false;
    }
}
