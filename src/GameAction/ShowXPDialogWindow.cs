/*
 * Opens the XP dialog when XP is stored, applies the stored XP right after opening it, and
 * finishes when that window closes. Without stored XP, or without a window, it finishes at once.
 */
using UnityEngine;

namespace GameAction
{
    public class ShowXPDialogWindow : GameAction
    {
        private const string key = "TakeXPDialogWindow";

        private DialogWindow openedWindow = null;

        public override void Execute()
        {
            base.Execute();
            if (Game.StoredXp > 0)
            {
                openedWindow = WindowManager.Instance.OpenDialogWindow(key);
                // The dialog has read the run's figures; the XP reaches the player before the vault
                // refreshes on the dialog's close.
                Game.ApplyStoredXP();
                // The XP is applied before this check, so it reaches the player whether or not a
                // window opened.
                if (openedWindow != null)
                {
                    WindowManager.Instance.OnWindowClosed += OnWindowClosed;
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
            // Other windows closing are ignored.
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
