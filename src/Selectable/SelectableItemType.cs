/*
 * Only defaultSelection items stay selected in ModelSelectionController.
 */
namespace Selectable
{
    public enum SelectableItemType
    {
        defaultSelection = 0,
        nullSelection = 1
    }
}
