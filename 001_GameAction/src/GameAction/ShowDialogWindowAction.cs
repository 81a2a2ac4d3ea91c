using UnityEngine;

namespace GameAction
{
    /// <summary>
    /// Opens the dialog named key and finishes when it closes; finishes at once when no window
    /// opens.
    /// </summary>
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
                // The handler stays subscribed after Finish, so a later close of the same window
                // may call Finish again, where the base only logs.
                WindowManager.Instance.OnWindowClosed += OnWindowClosed;
            }
            else
            {
                Finish();
            }
        }

        private void OnWindowClosed(Window window)
        {
            if (window == openedWindow)
            {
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
