/*
 * Queues the configured tutorial with Tutorial when this object is destroyed.
 */
using UnityEngine;

public class ShowTutorialOnDestroy : MonoBehaviour
{
	public string _tutorialID;

	private void OnDestroy()
	{
		Tutorial.Instance.AddTutorial(_tutorialID);
	}
}
