// Stand-in for the Unity engine: UI Graphic, the base of Image and Text (colour only, nothing is drawn).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
