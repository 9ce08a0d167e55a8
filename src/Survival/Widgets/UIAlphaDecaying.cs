using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    /// <summary>
    /// A screen-edge flash: Act raises its alpha by the hit's strength, and it fades back to
    /// transparent over _decay seconds.
    /// </summary>
    public class UIAlphaDecaying : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private float _decay = 1f;
        /// <summary>
        /// Damage that gives a full flash; smaller hits give a fainter one.
        /// </summary>
        [SerializeField] private float _fullAmount = 20f;

        private float _alpha;

        private void Awake()
        {
            Apply();
        }

        public void Act(float amount)
        {
            _alpha = Mathf.Clamp01(_alpha + amount / _fullAmount);
            Apply();
        }

        private void Update()
        {
            if (_alpha <= 0f)
                return;
            _alpha = Mathf.Max(0f, _alpha - Time.deltaTime / _decay);
            Apply();
        }

        private void Apply()
        {
            var color = _image.color;
            color.a = _alpha;
            _image.color = color;
        }
    }
}
