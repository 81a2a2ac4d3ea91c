/*
 * Two seconds after Start, adds four tutorial steps by ID with force, so eligible ones start at
 * once.
 */
using UnityEngine;

public class TestTutorial : MonoBehaviour
{
	private void Start ()
	{
		Invoke("Test", 2);
	}

	public void Test()
	{
		Tutorial.Instance.AddTutorial("ElectrostationMarkerTutorial", true);
		Tutorial.Instance.AddTutorial("BuildingTutorial", true);
		Tutorial.Instance.AddTutorial("RageTutorial", true);
		Tutorial.Instance.AddTutorial("EnergyTutorial", true);
		
	}
}
