/*
 * Fills a UI image with the watched object's share of health, e.g. 30 of 120 gives 0.25, updating
 * only when OnHealthChange fires. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    [SerializeField]
    private Image _healthBarImage;

    [SerializeField]
    private DestructibleObject _destructibleObject;

    private void Start()
    {
        _destructibleObject.OnHealthChange += DestructibleObjectOnOnHealthChange;
        
    }

    private void DestructibleObjectOnOnHealthChange()
    {
        _healthBarImage.fillAmount =  _destructibleObject.CurrentHealth / _destructibleObject.MaxHealth;
    }
    

    private void OnDestroy()
    {
        _destructibleObject.OnHealthChange -= DestructibleObjectOnOnHealthChange;
    }
}
