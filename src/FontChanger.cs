/*
 * Inspector context-menu helper that assigns one serialized font to every Text below this object,
 * inactive ones included.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ONLY FOR DEBUG
/// </summary>
public class FontChanger : MonoBehaviour
{
    [SerializeField] 
    private Font _font;

    [ContextMenu("Change")]
    public void Change()
    {
        var texts = GetComponentsInChildren<Text>(true);
        foreach (var text in texts)
        {
            text.font = _font;
        }
    }
}
