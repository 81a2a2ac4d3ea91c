/*
 * Adds the tutorial step named by key when it is not yet completed and the skin controller returns
 * an object with new skins, then finishes once Tutorial reports that step complete. A completed
 * step finishes at once. FastFinish drops the handler, removes the step and logs whether it was
 * still pending.
 */
using GameAction;
using UnityEngine;

namespace GameAction
{
    public class ShowNewSkinTutorial : GameAction
    {
        [SerializeField] protected bool force = false;
        [SerializeField] protected string key = string.Empty;

        public override void Execute()
        {
            base.Execute();
            if (!Tutorial.Instance.GetTutorialProgress(key))
            {
                var skinnedObject = Skins.SkinController.Instance.HasNewSkins();
                if (skinnedObject != null)
                {
                    Tutorial.Instance.AddTutorial(key, force);
                    Tutorial.Instance.OnStepCompleted += OnTutorialStepCompleted;
                }
            }
            else
            {
                Finish();
            }
        }

        protected void OnTutorialStepCompleted(TutorialStep step)
        {
            // Completions of other steps are ignored; only the one matching key ends this action.
            if (step.ID == key)
            {
                Tutorial.Instance.OnStepCompleted -= OnTutorialStepCompleted;
                Finish();
            }
        }

        public override void FastFinish()
        {
            Tutorial.Instance.OnStepCompleted -= OnTutorialStepCompleted;

            if (Tutorial.Instance.RemoveTutorial(key))
                Debug.Log(string.Format("Tutorial step with id {0} removed", key));
            else
                Debug.Log(string.Format("Tutorial step with id {0} finished", key));

            base.FastFinish();
        }
    }
}
