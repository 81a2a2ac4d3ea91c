/*
 * Adds the tutorial step named by key once the city visit counter is above zero and the step is
 * not yet completed, then finishes when Tutorial reports that step done. It finishes at once if
 * the step was already done. FastFinish drops the handler and removes the step only when visits
 * are above zero, logs the outcome, then finishes through the base.
 */
using GameAction;
using UnityEngine;

public class ShowCityButtonTutorialAction : GameAction.GameAction
{

    [SerializeField] protected bool force = false;
    [SerializeField] protected string key = string.Empty;    

    public override void Execute()
    {
        base.Execute();
        if(GameCounters.CityVisitCounter.GetCityVisits() > 0)
        {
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
    }

    protected void OnTutorialStepCompleted(TutorialStep step)
    {
        // Every completed step is reported, so only the one matching key ends this action.
        if (step.ID == key)
        {

            Tutorial.Instance.OnStepCompleted -= OnTutorialStepCompleted;
            Finish();
        }
    }

    public override void FastFinish()
    {
        if(GameCounters.CityVisitCounter.GetCityVisits() > 0)
        {
            Tutorial.Instance.OnStepCompleted -= OnTutorialStepCompleted;

            if (Tutorial.Instance.RemoveTutorial(key))            
                Debug.Log(string.Format("Tutorial step with id {0} removed", key));            
            else            
                Debug.Log(string.Format("Tutorial step with id {0} finished", key));            
        }
        base.FastFinish();
    }
}
