using UnityEngine;
using UnityEngine.UI;

// Puts the localized Key on its Text; XLocalization calls LoadKey again when the language changes.
public class XLocalize : MonoBehaviour
{
    public string Key;

    void Awake()
    {
        LoadKey();
    }

    public void LoadKey()
    {
        // Does nothing without a Text component on the same object.
        if (GetComponent<Text>() != null)
        {
            GetComponent<Text>().text = XLocalization.Get(gameObject, Key);
        }
    }
}
