/*
 * Awake hides both lines. Show sets the text and a deadline that Update checks every frame. The
 * lasting line changes only through ShowLasting and HideLasting.
 */
using Acme.Gui.Abstractions;
using UnityEngine;
using UnityEngine.UI;

namespace Events
{
    /// <summary>
    /// Two HUD lines: a message that hides after _showTime, and a lasting one shown until hidden.
    /// </summary>
    public class UIEventMessagesView : AbstractPanel
    {
        [SerializeField] private Text _message;
        [SerializeField] private Text _lasting;
        [SerializeField] private float _showTime = 3f;

        private float _hideAt;

        private void Awake()
        {
            _message.gameObject.SetActive(false);
            _lasting.gameObject.SetActive(false);
        }

        public void Show(string text)
        {
            _message.text = text;
            _message.gameObject.SetActive(true);
            // A newer Show replaces the text and restarts the timer: shown at 10 s with _showTime
            // 3, it hides at 13 s.
            _hideAt = Time.time + _showTime;
        }

        public void ShowLasting(string text)
        {
            _lasting.text = text;
            _lasting.gameObject.SetActive(true);
        }

        public void HideLasting()
        {
            _lasting.gameObject.SetActive(false);
        }

        private void Update()
        {
            // Once the line is hidden, the activeSelf check skips the time test.
            if (_message.gameObject.activeSelf && Time.time >= _hideAt)
                _message.gameObject.SetActive(false);
        }
    }
}
