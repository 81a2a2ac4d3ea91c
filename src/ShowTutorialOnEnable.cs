/*
 * Queues the configured tutorial with Tutorial each time this component is enabled.
 */
using UnityEngine;

public class ShowTutorialOnEnable : MonoBehaviour
{
	public string _tutorialID;

	private void OnEnable ()
	{
		Tutorial.Instance.AddTutorial(_tutorialID);
	}
}
