using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Views
{
    /// <summary>
    /// The backpack window: the inventory panel on one side, the asked-for panel on the other.
    /// </summary>
    public class UIBackpackView : AbstractPanel
    {
        [SerializeField] private Transform _main;
        [SerializeField] private Transform _secondary;
        [SerializeField] private UISimpleButton _close;

        public void AttachMain(IBackpack panel)
        {
            panel.Attach(_main);
        }

        public void AttachSecondary(IBackpack panel)
        {
            panel.Attach(_secondary);
        }

        public void Listen(Action onClose)
        {
            _close.Listen(onClose);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
        }
    }
}
