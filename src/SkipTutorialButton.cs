/*
 * Hides its own GameObject when the UI reports a pointer click on it.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class SkipTutorialButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        gameObject.SetActive(false);
    }
} 
