using Acme.Gui.Abstractions;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views
{
    /// <summary>
    /// HUD line announcing the last gained item, e.g. "+3 Plank"; it hides after _showTime.
    /// </summary>
    public class UIConsoleView : AbstractPanel
    {
        [SerializeField] private Image _icon;
        [SerializeField] private Text _message;
        [SerializeField] private float _showTime = 3f;

        /// <summary>
        /// Localized format with {0} for the item name and {1} for the count.
        /// </summary>
        private string _format = "+{1} {0}";
        private float _hideAt;

        public void SetLable(string format)
        {
            _format = format;
        }

        public void Show(string icon, string name, int count)
        {
            UISupport.SetSprite(_icon, icon);
            _message.text = string.Format(_format, name, count);
            _icon.gameObject.SetActive(true);
            _message.gameObject.SetActive(true);
            _hideAt = Time.time + _showTime;
        }

        private void Update()
        {
            if (_message.gameObject.activeSelf && Time.time >= _hideAt)
            {
                _icon.gameObject.SetActive(false);
                _message.gameObject.SetActive(false);
            }
        }
    }
}
