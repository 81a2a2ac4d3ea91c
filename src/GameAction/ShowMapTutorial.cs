/*
 * Runs the map tutorial step for key, with key and force coming from ShowTutorialAction, and keeps
 * the map button hidden until the step is done. Start hides the button while the step is not
 * completed. Execute adds the step and waits for Tutorial to report it complete, or finishes at
 * once if it already is. The Finish override shows the button again before the base finish.
 */
using UnityEngine;

namespace GameAction
{
    public class ShowMapTutorial : ShowTutorialAction
    {
        [SerializeField] Transform mapButton = null;
        public void Start()
        {
            if (!Tutorial.Instance.GetTutorialProgress(key))
            {
                mapButton.gameObject.SetActive(false);
            }
        }

        public override void Execute()
        {
            base.Execute();
            if (!Tutorial.Instance.GetTutorialProgress(key))
            {
                Tutorial.Instance.AddTutorial(key, force);
                Tutorial.Instance.OnStepCompleted += OnTutorialStepCompleted;
            }
            else
            {
                Finish();
            }
        }

        private void OnTutorialStepCompleted(TutorialStep step)
        {
            if (step.ID == key)
            {
                Tutorial.Instance.OnStepCompleted -= OnTutorialStepCompleted;
                Finish();
            }
        }

        public override void FastFinish()
        {
            Tutorial.Instance.OnStepCompleted -= OnTutorialStepCompleted;
            WindowManager.Instance.CloseWindow(key);
            base.FastFinish();
        }

        protected override void Finish()
        {
            mapButton.gameObject.SetActive(true);
            base.Finish();
        }
    }
}
