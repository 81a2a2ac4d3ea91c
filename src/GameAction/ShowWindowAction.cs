/*
 * Opens the window named by key and finishes when the manager reports that same window closed.
 * FastFinish closes it through the manager and then finishes through the base class.
 */
using UnityEngine;

namespace GameAction
{
    public class ShowWindowAction : GameAction
    {
        [SerializeField] private string key = string.Empty;


        private Window openedWindow = null;

        public override void Execute()
        {
            base.Execute();
            openedWindow = WindowManager.Instance.OpenWindow(key);
            if (openedWindow != null)
            {
                WindowManager.Instance.OnWindowClosed += OnWindowClosed;
            }
        }

        private void OnWindowClosed(Window window)
        {
            // Closing some other window leaves this action running.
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
