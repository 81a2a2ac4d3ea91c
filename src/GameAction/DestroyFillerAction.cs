/*
 * Destroys the GameObject of an ActionSequenceFiller, given through InitTarget or found on this
 * object or a parent, and throws if neither supplies one.
 */
using System;
using UnityEngine;

namespace GameAction
{
    public class DestroyFillerAction : GameAction
    {

        [SerializeField] private ActionSequenceFiller target = null;

        public override void Execute()
        {
            if (target == null)
            {
                AutoFindTarget();
                Validate();
            }

            // Unity defers the destruction to the end of the frame, so this object, which may sit
            // under the target, still runs base.Execute.
            Destroy(target.gameObject);
            base.Execute();
        }

        public void InitTarget(ActionSequenceFiller target)
        {
            this.target = target;
        }

        private void AutoFindTarget()
        {
            target = GetComponentInParent<ActionSequenceFiller>();
        }

        private void Validate()
        {
            if (target == null)
            {
                throw new Exception(string.Format("{0} game action has no target.", gameObject.name));
            }
        }
    }
}
