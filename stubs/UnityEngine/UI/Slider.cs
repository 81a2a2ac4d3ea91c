// Stand-in for the Unity engine: UI Slider (value kept within min and max, onValueChanged on every change).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// minValue has no setter in this stub, unlike Unity's Slider, where setting it re-clamps
        /// the current value.
        /// </summary>
        public float minValue
        {
            get { return _minValue; }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; Set(_value); }
        }

        public float value
        {
            get { return _value; }
            set { Set(value); }
        }

        private void Set(float newValue)
        {
            newValue = newValue < _minValue ? _minValue : newValue > _maxValue ? _maxValue : newValue;
            if (newValue == _value)
            {
                return;
            }
            _value = newValue;
            onValueChanged.Invoke(newValue);
        }
    }
}
