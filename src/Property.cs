/*
 * Stores a Unity-serialized value and reports each assignment through Value to OnValueChanged
 * subscribers.
 */
using System;
using UnityEngine;

[Serializable]
public class Property<T>
{
    [SerializeField] private T _value;
    public Property(){}
    public Property(T value){ _value = value; }

    public T Value
    {
        get { return _value; }
        set
        {
            _value = value;
            // Fires even if the value is unchanged; constructors never fire it.
            if (OnValueChanged != null) OnValueChanged(_value);
        }
    }

    public event Action<T> OnValueChanged;
}
