/*
 * Fills the UI Text on this object, on Awake, with the localized string for Key, replacing
 * $PENALTY$ with the penalty as a percentage.
 */
using System.Collections.Generic;
using UnityEngine;

public class PenaltyLocalize : MonoBehaviour 
{
	public string Key;

    void Awake()
    {
        LoadKey();
    }

	public void LoadKey()
    {
        if (GetComponent<UnityEngine.UI.Text> () != null)
        {
            Dictionary<string, object> variables = new Dictionary<string, object>();
            // For a fractional Penalty such as 0.75, the substituted value is 25.
            variables.Add("$PENALTY$", (1 - GameData.Instance.Penalty) * 100);
            GetComponent<UnityEngine.UI.Text>().text = XLocalization.Get(Key, variables);
		}
	}
}
