// Stand-in for UnityEngine.UI's controls: Selectable, Button, Toggle, Slider.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class Selectable : UIBehaviour
    {
        private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        /// <summary>Interactable itself and not blocked by a CanvasGroup above it.</summary>
        public virtual bool IsInteractable()
        {
            if (!_interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group == null) continue;
                if (!group.interactable) return false;
                if (group.ignoreParentGroups) break;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so any pointer button clicks here, while Unity's Button reacts
            // only to the left button.
            if (isActiveAndEnabled && IsInteractable()) _onClick.Invoke();
        }

        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        private bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set { Set(value, true); }
        }

        private void Set(bool value, bool notify)
        {
            if (_isOn == value) return;
            _isOn = value;
            if (notify) onValueChanged.Invoke(_isOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so any pointer button flips the toggle here, while Unity's
            // Toggle reacts only to the left button.
            if (isActiveAndEnabled && IsInteractable()) isOn = !isOn;
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class Slider : Selectable
    {
        private float _value;
        private float _minValue;
        private float _maxValue = 1f;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public bool wholeNumbers { get; set; }

        public float minValue
        {
            get { return _minValue; }
            set { _minValue = value; Set(_value, true); }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; Set(_value, true); }
        }

        public float value
        {
            get { return _value; }
            set { Set(value, true); }
        }

        private void Set(float input, bool notify)
        {
            var v = Mathf.Clamp(input, Math.Min(_minValue, _maxValue), Math.Max(_minValue, _maxValue));
            if (wholeNumbers) v = Mathf.Round(v);
            if (v == _value) return;
            _value = v;
            if (notify) onValueChanged.Invoke(v);
        }

        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }
    }
}
