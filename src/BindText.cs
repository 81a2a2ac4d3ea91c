/*
 * Mirrors one or more observable properties into a Text component: BindData subscribes one handler
 * to each property, every change rewrites the text through a format string, and UnbindData
 * detaches the same handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class BindText : MonoBehaviour, IBinder<object>
{
    [SerializeField]
    private Text _textComponent;
    [SerializeField]
    private string _formatString = "{0}";
    private Action _unbindAction;

    public Dictionary<Property<object>, Action<object>> BindingProperties { get; set; }

    public void BindData(params Property<object>[] properties)
    {
        for (int i = 0; i < properties.Length; i++)
        {
            properties[i].OnValueChanged += OnOnValueChanged;
        }
        _unbindAction = () =>
        {
            for (int i = 0; i < properties.Length; i++)
            {
                properties[i].OnValueChanged -= OnOnValueChanged;
            }
        };
    }

    private void OnOnValueChanged(object value)
    {
        // Example: with format "Score: {0}" and value 5 the text becomes "Score: 5"; nothing is
        // written until a bound property fires.
        _textComponent.text = string.Format(_formatString, value);
    }

    public void UnbindData()
    {
        if (_unbindAction != null)
        {
            _unbindAction();
        }
    }
}
