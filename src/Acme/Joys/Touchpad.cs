using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Acme.Joys
{
    /// <summary>
    /// The look area, read like a joystick (listen it with Yaw and Pitch). While the action button
    /// is held (charging, aiming), looking is slowed by the factor given with the press.
    /// </summary>
    public class Touchpad : Joystick
    {
        private readonly HashSet<int> _activityPointers = new HashSet<int>();
        private Vector2 _raw;
        private float _factor = 1f;

        /// <summary>
        /// Called with the action button's press and with its release, in pairs for each pointer:
        /// the first call of a pointer holds the activity, the second lets it go.
        /// </summary>
        public void OnActivityPresed(PointerEventData eventData, float factor)
        {
            if (!_activityPointers.Remove(eventData.pointerId))
            {
                _activityPointers.Add(eventData.pointerId);
            }

            _factor = _activityPointers.Count > 0 ? factor : 1f;
            Set(_raw);
        }

        public override void Unlisten()
        {
            _activityPointers.Clear();
            _factor = 1f;
            base.Unlisten();
        }

        protected override void Set(Vector2 value)
        {
            _raw = Vector2.ClampMagnitude(value, 1f);
            base.Set(_raw * _factor);
        }
    }
}
