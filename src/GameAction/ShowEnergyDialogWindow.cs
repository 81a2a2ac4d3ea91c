/*
 * Opens the energy dialog with a fixed key only when energy is stored, and finishes when that
 * window closes. With no stored energy or no window, it finishes at once. Stored energy is read
 * here but not changed.
 */
using UnityEngine;

namespace GameAction
{
    public class ShowEnergyDialogWindow : GameAction
    {
        private const string key = "TakeEnergyDialogWindow";

        private DialogWindow openedWindow = null;

        public override void Execute()
        {
            base.Execute();
            if (Game.StoredEnergy > 0)
            {
                openedWindow = WindowManager.Instance.OpenDialogWindow(key);
                if (openedWindow != null)
                {
                    SubscribeToWindowClosed();
                }
                else
                {
                    Finish();
                }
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
                UnsubscribeToWindowClosed();
                Finish();
            }
        }


        public override void FastFinish()
        {
            // The handler is removed before the window is closed, so any close event this raises
            // does not reach OnWindowClosed.
            UnsubscribeToWindowClosed();
            WindowManager.Instance.CloseWindow(openedWindow);
            base.FastFinish();
        }

        private void SubscribeToWindowClosed()
        {
            WindowManager.Instance.OnWindowClosed += OnWindowClosed;
        }

        private void UnsubscribeToWindowClosed()
        {
            WindowManager.Instance.OnWindowClosed -= OnWindowClosed;
        }
    }
}
