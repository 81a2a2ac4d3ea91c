using UnityEngine;

namespace GameAction
{
    /// <summary>
    /// A sequence that queues the GameActions of its direct children, in sibling order, and runs
    /// them once at start. A DestroyFillerAction among them removes it.
    /// </summary>
    public class ActionSequenceFiller : SetOfActions
    {
        private void Start()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                foreach (var action in transform.GetChild(i).GetComponents<GameAction>())
                {
                    actionList.AddLast(action);
                }
            }
            Execute();
        }
    }
}
