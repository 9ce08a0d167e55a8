/*
 * Two-text popup: Refresh fills the header and description, and the close button runs the callback
 * passed to Listen until Unlisten drops it.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Popup with a header and a description, closed by its button.
    /// </summary>
    public class UIAlertPopup : AbstractPanel
    {
        [SerializeField] private Text _header;
        [SerializeField] private Text _description;
        [SerializeField] private UISimpleButton _close;

        public void Listen(Action onClose)
        {
            _close.Listen(onClose);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
        }

        /// <summary>
        /// Both texts are replaced on each call, so a reused popup never keeps an earlier message.
        /// </summary>
        public void Refresh(string header, string description)
        {
            _header.text = header;
            _description.text = description;
        }
    }
}
