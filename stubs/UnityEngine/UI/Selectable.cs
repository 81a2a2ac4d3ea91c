// Stand-in for the Unity engine: UI Selectable, the base of Button, Slider and Dropdown.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }
}
