/*
 * Queues the tutorial when a Player-tagged collider enters, then removes this component so it
 * fires once.
 */
using UnityEngine;

public class ShowTutorialOnTrigger : MonoBehaviour
{
	public string TutorialID;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			Tutorial.Instance.AddTutorial(TutorialID);
			Destroy(this);
		}
	}
}
