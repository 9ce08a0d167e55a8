/*
 * Warns of low health with the percentage left, and lets the player close the alert or go to the
 * inventory through the caller's callbacks.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Low-health alert: the health left in percent, and a way to the inventory.
    /// </summary>
    public class UIHpAlertView : AbstractPanel
    {
        [SerializeField] private Text _hp;
        [SerializeField] private UISimpleButton _close;
        [SerializeField] private UISimpleButton _inventory;

        public void Listen(Action onClose, Action onInventory)
        {
            _close.Listen(onClose);
            _inventory.Listen(onInventory);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
            _inventory.Unlisten();
        }

        /// <summary>
        /// The value is shown without clamping, with a percent sign appended, e.g. 23 becomes
        /// "23%".
        /// </summary>
        public void SetHp(int percent)
        {
            _hp.text = percent + "%";
        }
    }
}
