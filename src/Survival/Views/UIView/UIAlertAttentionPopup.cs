using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Alert with a header, an attention line and a description, closed by its button.
    /// </summary>
    public class UIAlertAttentionPopup : AbstractPanel
    {
        [SerializeField] private Text _header;
        [SerializeField] private Text _attention;
        [SerializeField] private Text _description;
        [SerializeField] private Image _background;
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
        /// False shows the popup without its own shading, over a window that stays visible (the
        /// backpack).
        /// </summary>
        public void SetParent(bool cond)
        {
            _background.gameObject.SetActive(cond);
        }

        public void Refresh(string header, string attention, string description)
        {
            _header.text = header;
            _attention.text = attention;
            _description.text = description;
        }
    }
}
