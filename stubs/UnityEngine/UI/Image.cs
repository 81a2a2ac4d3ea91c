// Stand-in for the Unity engine: UI Image (sprite, colour, fill amount).
using System;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] private float _fillAmount = 1f;

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Math.Max(0f, Math.Min(1f, value)); }
        }
    }
}
