/*
 * An item that a selection controller can select and deselect.
 */
namespace Selectable
{
    public interface ISelectableItem
    {
        SelectableItemType SelectionType { get; }

        void OnSelected();

        void OnDeselected();
    }
}
