/*
 * Adds one to the shared GameData child count each time AddChild is called.
 */
using UnityEngine;

public class AddChildButton : MonoBehaviour
{
    public AddChildButton()
    {
        
    }
    
    public void AddChild()
    {
        GameData.Instance.ChildsCount++;
    }
}
