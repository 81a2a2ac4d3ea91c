/*
 * Runs tutorial steps one at a time: Awake registers the singleton and collects every TutorialStep
 * among its children, AddTutorial queues step IDs, and a coroutine started in Start dequeues each
 * ID once no step is running, waits the step's ShowingDelay and runs its StartTutorial coroutine.
 * Steps report start and completion through SendMessageUpwards, which Tutorial relays to
 * OnStepStarted and OnStepCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    private static Tutorial _instance;
    
    public bool TutorialInProgress = false;

    private TutorialStep _currentStep;
    
    public System.Action<TutorialStep> OnStepStarted;
    public System.Action<TutorialStep> OnStepCompleted;
    
    private List<TutorialStep> _tutorials = new List<TutorialStep>();
    /// <summary>
    /// FIFO of step IDs; AddTutorial refuses IDs already queued, so each ID appears at most once.
    /// </summary>
    private LinkedList<string> _tutorialQueue = new LinkedList<string>();
    public Window CurrentTutorialWindow;

    public static Tutorial Instance { get { return _instance; } }
    
    void Awake()
    {
        _instance = this;
        _tutorials.AddRange(GetComponentsInChildren<TutorialStep>());
    }


    void Start()
    {
        StartCoroutine(TutorialCoroutine());
    }

    void Update()
    {
        // While a step is current, TutorialInProgress mirrors that step's own flag each frame;
        // otherwise it is false.
        if (_currentStep == null)
        {
            TutorialInProgress = false;
            return;
        }
        TutorialInProgress = _currentStep.TutorialInProgress;
    }
    
    IEnumerator TutorialCoroutine()
    {
        while (true)
        {
            while (TutorialInProgress == true || _tutorialQueue.Count == 0)
            {
                yield return null;
            }
            var tutorialID = _tutorialQueue.First.Value;
            _tutorialQueue.RemoveFirst();

            var tutorial = _tutorials.Find(x => x.ID == tutorialID);
            // IDs that are unknown, already completed or already running, for example after a
            // forced start, are dropped without starting.
            if (tutorial != null && tutorial.Completed == false  && tutorial.TutorialInProgress == false)
            {
                Debug.Log(string.Format("Tutorial step with id {0} started", tutorialID));
                TutorialInProgress = true;
                _currentStep = tutorial;
                yield return new WaitForSeconds(tutorial.ShowingDelay);
                // Yielding the step's coroutine holds the queue until that step finishes.
                yield return tutorial.StartCoroutine(tutorial.StartTutorial());
                _currentStep = null;
                Debug.Log(string.Format("Tutorial step with id {0} ended", tutorialID));
            }
            yield return null;
        }
    }
	
    public void OnTutorialStepStarted(TutorialStep step)
    {
        if (OnStepStarted != null)
        {
            OnStepStarted(step);
        }
    }
    public void OnTutorialStepCompleted(TutorialStep step)
    {
        if (OnStepCompleted != null)
        {
            OnStepCompleted(step);
        }
    }

    public bool GetTutorialProgress(string tutorialID)
    {
        // Reads the same PlayerPrefs key that TutorialStep.Completed writes, where 1 means done
        // and a missing key reads as 0.
        return (PlayerPrefs.GetInt(tutorialID + "_Completed") == 1) ? true : false;
    }
	
    public void AddTutorial(string tutorialID, bool force = false)
    {
        if (_tutorialQueue.Contains(tutorialID))
        {
            return;
        }
        
        TutorialStep foundedTutorial = _tutorials.Find(x=>x.ID == tutorialID);
        if (!foundedTutorial)
        {
            return;
        }
        if (foundedTutorial.Completed)
        {
            return;
        }
        if (foundedTutorial.TutorialInProgress)
        {
            return;
        }
        // A forced step starts immediately on its own object and is still queued; the queue later
        // skips it while it runs or once it is finished.
        if (force)
        {
            Debug.Log(string.Format("Tutorial step with id {0} start forced", tutorialID));
            foundedTutorial.StartCoroutine(foundedTutorial.StartTutorial());
        }

        Debug.Log(string.Format("Tutorial step with id {0} added", tutorialID));
        _tutorialQueue.AddLast(tutorialID);
    }

    public bool RemoveTutorial(string id)
    {
        return _tutorialQueue.Remove(id);
    }
}
