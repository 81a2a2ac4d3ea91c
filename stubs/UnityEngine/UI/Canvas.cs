// Stand-in for the Unity engine: Canvas, the root of a UI tree (its draw order; a root canvas covers the screen).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;

        private void Awake()
        {
            var rect = transform as RectTransform;
            if (rect != null && transform.parent == null)
            {
                rect.sizeDelta = new Vector2(Screen.width, Screen.height);
                rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            }
        }
    }
}
