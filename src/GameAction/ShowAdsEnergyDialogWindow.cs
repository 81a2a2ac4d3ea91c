/*
 * Opens the dialog with a fixed key when energy is stored and finishes when that window closes. It
 * finishes at once when nothing is stored or no window opens. Before the check, any nonzero stored
 * energy is raised to at least one hundredth of the energy required at the current child level.
 */
using UnityEngine;

namespace GameAction
{
    public class ShowAdsEnergyDialogWindow : GameAction
    {
        private const string key = "25Window";

        private DialogWindow openedWindow = null;

        public override void Execute()
        {
            base.Execute();
            RenewStoredEnergy();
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
            // The manager reports every closed window, so only this one ends the action.
            if (window == openedWindow)
            {
                UnsubscribeToWindowClosed();
                Finish();
            }
        }


        public override void FastFinish()
        {
            UnsubscribeToWindowClosed();
            WindowManager.Instance.CloseWindow(openedWindow);
            base.FastFinish();
        }


        private void RenewStoredEnergy()
        {
            if(Game.StoredEnergy!=0)
            {
                // E.g. a requirement of 500 gives a floor of 5, so 2 becomes 5 and 8 stays 8; zero
                // is left alone, which skips the window.
                Game.StoredEnergy = Mathf.Max(Game.StoredEnergy, GameData.Instance.GetRequiredEnergyCount(GameData._childLevels) / 100f);
            }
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
