/*
 * Progress states of a game action: not started, executing, paused.
 */
namespace GameAction
{
    public enum GameActionState
    {
        notStarted,
        executing,
        paused
    }
}
