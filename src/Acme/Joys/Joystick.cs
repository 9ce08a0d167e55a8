using UnityEngine;
using UnityEngine.EventSystems;

namespace Acme.Joys
{
    /// <summary>
    /// An on-screen stick. While held it writes the pointer's position, taken as a normalized
    /// offset from the stick's centre (-1..1 on each axis, clamped to the unit circle), into the
    /// two axes it listens with; on release both go back to 0.
    /// </summary>
    public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        private JoysAxis _horizontal;
        private JoysAxis _vertical;

        public void Listen(JoysAxis horizontal, JoysAxis vertical)
        {
            _horizontal = horizontal;
            _vertical = vertical;
        }

        public virtual void Unlisten()
        {
            Set(Vector2.zero);
            _horizontal = null;
            _vertical = null;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Set(eventData.position);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Set(eventData.position);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Set(Vector2.zero);
        }

        protected virtual void Set(Vector2 value)
        {
            value = Vector2.ClampMagnitude(value, 1f);
            if (_horizontal != null)
            {
                _horizontal.Value = value.x;
            }
            if (_vertical != null)
            {
                _vertical.Value = value.y;
            }
        }
    }
}
