/*
 * A controller that changes the selection and reports the new one.
 */
using System;

namespace Selectable
{
    public interface ISelectionController
    {
        event Action<ISelectableItem> OnSelectionChanged;

        void ChangeSelection(ISelectableItem newSelected);
    }
}
