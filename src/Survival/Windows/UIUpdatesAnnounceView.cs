/*
 * Shows the announcement text and passes a close-button press to the given callback; Unlisten
 * removes the button's runtime listeners.
 */
using System;
using Acme.Gui.Abstractions;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Windows
{
    /// <summary>
    /// Window announcing what a new version brings.
    /// </summary>
    public class UIUpdatesAnnounceView : AbstractPanel
    {
        [SerializeField] private Text _text;
        [SerializeField] private Button _close;

        public void Listen(string text, Action onClose)
        {
            _text.text = text;
            _close.onClick.AddListener(() => onClose());
        }

        public override void Unlisten()
        {
            _close.onClick.RemoveAllListeners();
        }
    }
}
