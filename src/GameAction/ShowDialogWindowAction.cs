/*
 * Opens the dialog window named by key and finishes when the manager reports that window closed,
 * or at once if none opens. FastFinish closes it through the manager before the base finish.
 */
using UnityEngine;

namespace GameAction
{
    public class ShowDialogWindowAction : GameAction
    {
        [SerializeField] private string key = string.Empty;


        private DialogWindow openedWindow = null;

        public override void Execute()
        {
            base.Execute();
            openedWindow = WindowManager.Instance.OpenDialogWindow(key);
            if (openedWindow != null)
            {
                WindowManager.Instance.OnWindowClosed += OnWindowClosed;
            }
            else
            {
                Finish();
            }
        }

        private void OnWindowClosed(Window window)
        {
            // Other windows closing are ignored; only this action's window ends it.
            if (window == openedWindow)
            {
                WindowManager.Instance.OnWindowClosed -= OnWindowClosed;
                Finish();
            }
        }

        public override void FastFinish()
        {
            WindowManager.Instance.CloseWindow(openedWindow);
            base.FastFinish();
        }
    }
}
