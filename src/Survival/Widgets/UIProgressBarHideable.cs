/*
 * Progress bar that starts invisible, fades its canvas group in when the value moves off zero, and
 * fades it out when the value returns to zero.
 */
using System;
using DG.Tweening;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    public class UIProgressBarHideable : MonoBehaviour
    {
        [SerializeField] private CanvasGroup _container;
        [SerializeField] private Image _bar;

        private float _value;
        
        private void Start()
        {
            _container.alpha = 0f;
        }

        public void Set(float value)
        {
            const float treshold = 0.001f;
            // Changes smaller than 0.001 are ignored, so repeated calls with the same value
            // neither restart a fade nor touch the fill.
            if (Math.Abs(value - _value) < treshold) return;

            // For example, 0 to 0.3 fades in and 0.3 to 0.5 only moves the fill. Fading out first
            // kills any tweens running on the group.
            if (Math.Abs(value) < treshold)
            {
                _container.DOKill();
                _container.DoAlpha(0f, 0.2f);
            }
            else if (Math.Abs(_value) < treshold)
            {
                _container.DoAlpha(1f, 0.35f);
            }

            _value = value;
            _bar.fillAmount = value;
        }
    }
}
