using UnityEngine;

public class PlayerLevelGameObjectActivator : MonoBehaviour
{
	public int Level;
	// Use this for initialization
	void Awake () {
		// The object stays active only when the player level is at least Level; this runs once, in
		// Awake.
		gameObject.SetActive(GameData.Instance.PlayerLevel >= Level);
	}
}
