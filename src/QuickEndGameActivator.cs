/*
 * Reacts to game state changes subscribed in Start: ReturnOffer schedules the quick end-game
 * dialog five seconds later through Invoke by method name, End opens the end-game dialog at once,
 * and Main does nothing.
 */
using UnityEngine;

public class QuickEndGameActivator : MonoBehaviour
{
    private void Start()
    {
        Game.Instance.OnChangeCurrentState += OnChangeCurrentState;
    }

    private void OnChangeCurrentState(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.Main:
                break;
            case GameState.ReturnOffer:
                Invoke("InvokeEndGameWindow", 5f);
                break;
            case GameState.End:
                WindowManager.Instance.ShowEndGameDialogWindow();
                break;
        }
    }

    private void InvokeEndGameWindow()
    {
        WindowManager.Instance.ShowQuickEndGameDialogWindow();
    }
}
