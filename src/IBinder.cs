/*
 * Maps properties to change callbacks, bound in one call and unbound together.
 */
using System;
using System.Collections.Generic;

public interface IBinder<T>
{
    Dictionary<Property<T>, Action<T>> BindingProperties { get; set; }

    void BindData(params Property<T>[] properties);

    void UnbindData();
}
