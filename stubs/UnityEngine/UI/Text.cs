// Stand-in for the Unity engine: UI Text (a string and a font, nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text;
        public Font font;
    }
}
