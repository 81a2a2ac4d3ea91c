/*
 * Generic binder whose BindData and UnbindData do nothing; BindingProperties is only a settable
 * map.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbstractBinder<T> : IBinder<T>
{
    public Dictionary<Property<T>, System.Action<T>> BindingProperties { get; set; }

    public void BindData(params Property<T>[] properties)
    {
    }

    public void UnbindData()
    {
    }
}
