/*
 * Adds the serialized amount, which may be negative, to the shared child count and finishes at
 * once.
 */
using UnityEngine;

namespace GameAction
{
    public class ChangeChildCountAction : GameAction
    {
        [SerializeField] private int amount = 0;

        public override void Execute()
        {
            base.Execute();
            GameData.Instance.ChildsCount += amount;
            Finish();
        }
    }
}
