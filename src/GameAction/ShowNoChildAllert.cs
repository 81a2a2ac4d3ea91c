/*
 * Opens the hint window with a fixed key when there are no children and finishes when that window
 * closes; with any children, it finishes at once. FastFinish closes the window through the manager
 * before the base finish.
 */
using UnityEngine;

namespace GameAction
{
    public class ShowNoChildAllert : GameAction
    {
        private const string key = "MapButtonHintWindow";

        private Window openedWindow = null;

        public override void Execute()
        {
            base.Execute();
            if (GameData.Instance.ChildsCount == 0)
            {
                openedWindow = WindowManager.Instance.OpenWindow(key);
                if (openedWindow != null)
                {
                    WindowManager.Instance.OnWindowClosed += OnWindowClosed;
                }
            }
            else
            {
                Finish();
            }
        }

        private void OnWindowClosed(Window window)
        {
            // Only the window this action opened ends it.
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
