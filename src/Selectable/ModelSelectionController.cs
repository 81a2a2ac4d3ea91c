/*
 * Awake records this as the single instance and collects every SelectableModel below it, inactive
 * ones included, in hierarchy order. ChangeSelection is the one path that changes the selection:
 * it deselects the old item, keeps the new one only if it has the default selection type, switches
 * to the model or vault window, and raises OnSelectionChanged. SelectNext and SelectPrevious step
 * through the collected list and go through ChangeSelection as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Selectable
{
    /// <summary>
    /// Selects one of the SelectableModels below it: a selection opens the model window, clearing
    /// it returns to the vault.
    /// </summary>
    public class ModelSelectionController : MonoBehaviour, ISelectionController
    {
        private static ModelSelectionController _instance;

        private List<SelectableModel> models = new List<SelectableModel>();

        private ISelectableItem selected;

        public event Action<ISelectableItem> OnSelectionChanged;

        public static ModelSelectionController Instance
        {
            get { return _instance; }
        }

        public ISelectableItem Selected
        {
            get { return selected; }
        }

        private void Awake()
        {
            _instance = this;
            models.AddRange(GetComponentsInChildren<SelectableModel>(true));
        }

        public void ChangeSelection(ISelectableItem newSelected)
        {
            // Passing the current item again does nothing: no deselect, no window change and no
            // event, and null when nothing is selected returns here too.
            if (newSelected == selected)
            {
                return;
            }

            if (selected != null)
            {
                selected.OnDeselected();
            }

            // An item of nullSelection type clears the selection just as null does, after the old
            // item has been deselected.
            if (newSelected != null && newSelected.SelectionType == SelectableItemType.defaultSelection)
            {
                selected = newSelected;
            }
            else
            {
                selected = null;
            }

            if (selected != null)
            {
                selected.OnSelected();
                WindowManager.Instance.ShowModelWindow();
            }
            else
            {
                WindowManager.Instance.ShowVaultWindow();
            }

            // Listeners get null when the selection was cleared.
            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(selected);
            }
        }

        public void SelectNext()
        {
            SelectShifted(1);
        }

        public void SelectPrevious()
        {
            SelectShifted(-1);
        }

        /// <summary>
        /// Wraps around the list; with nothing selected, next gives the first model and previous
        /// the last.
        /// </summary>
        private void SelectShifted(int shift)
        {
            if (models.Count == 0)
            {
                return;
            }
            // The index is -1 when nothing is selected or the selected item is not one of the
            // collected models.
            int index = models.IndexOf(selected as SelectableModel);
            if (index < 0)
            {
                index = shift > 0 ? -1 : 0;
            }
            // Adding Count keeps the sum non-negative before %: with 3 models, index 0 and shift
            // -1 give (0-1+3)%3 = 2, the last model, and no selection with shift 1 gives
            // (-1+1+3)%3 = 0.
            ChangeSelection(models[(index + shift + models.Count) % models.Count]);
        }
    }
}
