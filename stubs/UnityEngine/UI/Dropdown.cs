// Stand-in for the Unity engine: UI Dropdown (the chosen index, onValueChanged on every change).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [SerializeField] private int _value;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get { return _value; }
            set
            {
                if (value == _value)
                {
                    return;
                }
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
