using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class BindSlider : MonoBehaviour, IBinder<float>
{
    private Slider _slider;
    private Action _unbindAction;

    public Dictionary<Property<float>, Action<float>> BindingProperties { get; set; }

    private void Awake()
    {
        _slider = GetComponent<Slider>();
    }

    /// <summary>
    /// Expects at least two properties: [0] drives value and [1] drives maxValue. maxValue is set
    /// before value, so the value is clamped to the new maximum. For example, with maxValue 1, a
    /// start of 5 and a max of 10, the value becomes 5.
    /// </summary>
    public void BindData(params Property<float>[] properties)
    {
        properties[0].OnValueChanged += StartValueOnOnValueChanged;
        properties[1].OnValueChanged += MaxValueOnOnValueChanged;
        _unbindAction = () =>
        {
            properties[0].OnValueChanged -= StartValueOnOnValueChanged;
            properties[1].OnValueChanged -= MaxValueOnOnValueChanged;
            BindingProperties.Remove(properties[0]);
        };
        if (BindingProperties == null)
        {
            BindingProperties = new Dictionary<Property<float>, Action<float>>();
        }
        // Only the value property is recorded. Add throws if the same property is bound twice.
        BindingProperties.Add(properties[0], StartValueOnOnValueChanged);
        _slider.maxValue = properties[1].Value;
        _slider.value = properties[0].Value;
    }


    /// <summary>
    /// Detaches only the properties from the most recent BindData call.
    /// </summary>
    public void UnbindData()
    {
        if (_unbindAction != null)
        {
            _unbindAction();
        }
    }

    private void MaxValueOnOnValueChanged(float value)
    {
        _slider.maxValue = value;
    }

    private void StartValueOnOnValueChanged(float value)
    {
        _slider.value = value;
    }
}
