using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Full backpack: offers the next size for its dublon price, or only an OK once the backpack
    /// is at its largest.
    /// </summary>
    public class UINotEnoughSpacePopup : AbstractPanel
    {
        [SerializeField] private Text _header;
        [SerializeField] private Text _description;
        [SerializeField] private Text _cost;
        [SerializeField] private UISimpleButton _close;
        [SerializeField] private UISimpleButton _cancel;
        [SerializeField] private UISimpleButton _extend;
        [SerializeField] private UISimpleButton _ok;

        public void Listen(Action onClose, Action onCancel, Action onExtend, Action onOk)
        {
            _close.Listen(onClose);
            _cancel.Listen(onCancel);
            _extend.Listen(onExtend);
            _ok.Listen(onOk);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
            _cancel.Unlisten();
            _extend.Unlisten();
            _ok.Unlisten();
        }

        public void Refresh(string header, string description, int cost)
        {
            _header.text = header;
            _description.text = description;
            _cost.text = cost.ToString();
        }

        /// <summary>
        /// A full-size backpack has nothing to buy: the price and Extend give way to OK.
        /// </summary>
        public void InventoryFull(bool full)
        {
            _cost.gameObject.SetActive(!full);
            _extend.gameObject.SetActive(!full);
            _cancel.gameObject.SetActive(!full);
            _ok.gameObject.SetActive(full);
        }
    }
}
