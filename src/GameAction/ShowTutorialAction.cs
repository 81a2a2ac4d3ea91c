using UnityEngine;

namespace GameAction
{
    /// <summary>
    /// Base of the actions that queue the tutorial step named key (force starts it at once); a fast
    /// finish takes the step off the queue.
    /// </summary>
    public class ShowTutorialAction : GameAction
    {
        [SerializeField] protected bool force = false;
        [SerializeField] protected string key = string.Empty;

        public override void FastFinish()
        {
            Tutorial.Instance.RemoveTutorial(key);
            base.FastFinish();
        }
    }
}
