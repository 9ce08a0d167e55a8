/*
 * A single health-bar widget. It sets a slider value and moves itself to a given position. It
 * toggles its game object only when the requested state differs from the cached one, and it can
 * destroy itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DamageSystem.HealthBar {

    public class UIHealthBarPanel : MonoBehaviour {

        [SerializeField] private Slider _slider;
        [HideInInspector] public bool AvailableToShow = false;

        private bool _isShow;

        public void SetNormalizedValue(float value) {
            _slider.value = value; ;
        }
        /// <summary>
        /// _isShow starts false, so an early Show(false) skips SetActive. This matches the inactive
        /// state the view gives each new widget.
        /// </summary>
        public void Show(bool cond) {
            if (_isShow != cond) {
                gameObject.SetActive(cond);
                _isShow = cond;
            }
        }
        public void SetPosition(Vector3 position) {
            transform.position = position;
        }
        public void Destroy() {
            if (this != null&& gameObject!=null)
                Destroy(gameObject);
            
        }
    }
}
