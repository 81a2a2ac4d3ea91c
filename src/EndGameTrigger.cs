/*
 * Ends the game when an object tagged Player enters this trigger collider; Start also subscribes
 * to the game's state changes.
 */
using UnityEngine;

public class EndGameTrigger : MonoBehaviour
{
    private UIMarker.UITargetMarker _marker;

    private void Start()
    {
        Game.Instance.OnChangeCurrentState += OnChangeCurrentState;
    }

    private void OnChangeCurrentState(GameState gameState)
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Game.Instance.EndGame();
        }
    }
}
