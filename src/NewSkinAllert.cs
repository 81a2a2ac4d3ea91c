/*
 * UI badge that shows a count of new skins in its Text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewSkinAllert : MonoBehaviour
{
    [SerializeField] 
    private Text newSkinText;

    public void SetNewSkinAmount(int newSkinAmount)
    {
        newSkinText.text = newSkinAmount.ToString();
    }
}
