/*
 * Shows the chest's payout as ready-made text and sends the close and video buttons to the
 * caller's callbacks.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// The dublon chest: the amount it pays, opened by a video.
    /// </summary>
    public class UIDublonChestOpenView : AbstractPanel
    {
        [SerializeField] private Text _value;
        [SerializeField] private UISimpleButton _close;
        [SerializeField] private UISimpleButton _video;

        public void Listen(Action onClose, Action onVideo)
        {
            _close.Listen(onClose);
            _video.Listen(onVideo);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
            _video.Unlisten();
        }

        /// <summary>
        /// The text is shown as given, so any formatting of the amount is done by the caller.
        /// </summary>
        public void SetText(string text)
        {
            _value.text = text;
        }
    }
}
