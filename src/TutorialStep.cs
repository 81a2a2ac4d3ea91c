/*
 * One tutorial step: StartTutorial opens each window named in WindowsQueue in order, waiting until
 * Tutorial's current window is cleared before opening the next and after the last, then records
 * completion in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;

public class TutorialStep : MonoBehaviour
{
	public string ID;
	public string[] WindowsQueue;
	public bool Completed
	{
		// Completion persists under the key ID + "_Completed", so it survives restarts and is
		// shared by steps with the same ID.
		get { return (PlayerPrefs.GetInt(ID + "_Completed", 0) == 1) ? true : false; }
		set { PlayerPrefs.SetInt(ID + "_Completed", value ? 1 : 0); }
	}
	public bool TutorialInProgress = false;
	public float ShowingDelay = 0;

	public IEnumerator StartTutorial()
	{
		if (Completed)
		{
			TutorialInProgress = false;
			yield break;
		}

		TutorialInProgress = true;
		SendMessageUpwards("OnTutorialStepStarted", this, SendMessageOptions.DontRequireReceiver);
		

		for (int i = 0; i < WindowsQueue.Length; i++)
		{
			while (Tutorial.Instance.CurrentTutorialWindow != null)
			{
				yield return null;
			}
			Tutorial.Instance.CurrentTutorialWindow = WindowManager.Instance.OpenWindow(WindowsQueue[i]);
			MediatorUnityAnalytics.SendEvent("tut_" + Tutorial.Instance.CurrentTutorialWindow.name);
		}

		while (Tutorial.Instance.CurrentTutorialWindow != null)
		{
			yield return null;
		}

		Completed = true;
		SendMessageUpwards("OnTutorialStepCompleted", this, SendMessageOptions.DontRequireReceiver);
		TutorialInProgress = false;
	}

	/// <summary>
	/// Aborting here skips the completion message that StartTutorial would otherwise send.
	/// </summary>
	public void EndTutorialStep()
	{
		StopAllCoroutines();
		Completed = true;
		TutorialInProgress = false;
		WindowManager.Instance.CloseWindow(Tutorial.Instance.CurrentTutorialWindow);
	}
}
