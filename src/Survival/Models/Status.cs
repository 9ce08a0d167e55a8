using System;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// One of the player's statuses (Health, Hunger, Thirst): a value between 0 and Maximum that
    /// runs down by Decrease once every Period seconds. Timer counts the seconds since the status
    /// was last restored; it is kept between Period and twice Period once the first period has
    /// passed, so "Timer >= Period" means a full period has gone by since the last restore.
    /// AlertSteps are the fractions of Maximum below which the player is warned, highest first;
    /// CurrentAlertStep is how many of them the value has fallen below.
    /// </summary>
    [Serializable]
    public class Status
    {
        public string Uid;
        public int Maximum;
        public float Period;
        public int Decrease;
        public float[] AlertSteps = new float[0];

        [SerializeField] private int _value;

        public float Timer;
        public int CurrentAlertStep;

        public int Value
        {
            get { return _value; }
        }

        public void SetValue(int value)
        {
            _value = Mathf.Clamp(value, 0, Maximum);
        }

        public float Normalized()
        {
            return Maximum > 0 ? (float)_value / Maximum : 0f;
        }

        /// <summary>
        /// Advances the timer; the value drops by Decrease when the timer reaches Period and at
        /// every Period after that.
        /// </summary>
        public void Step(float deltaTime)
        {
            if (Period <= 0)
            {
                return;
            }

            var previous = Timer;
            Timer += deltaTime;

            if (previous < Period && Timer >= Period)
            {
                SetValue(_value - Decrease);
            }

            while (Timer >= 2 * Period)
            {
                Timer -= Period;
                SetValue(_value - Decrease);
            }
        }

        /// <summary>
        /// Brings CurrentAlertStep in line with the value. Returns how many steps it moved: above
        /// zero when the value fell below another alert step, below zero when it climbed back.
        /// </summary>
        public int RefreshAlertStep()
        {
            var step = 0;
            foreach (var alert in AlertSteps)
            {
                if (_value < alert * Maximum)
                {
                    step++;
                }
            }

            var moved = step - CurrentAlertStep;
            CurrentAlertStep = step;
            return moved;
        }
    }
}
