using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Offer to swim back to the raft, with what the island still holds: the objects in sight and
    /// the loot containers generated on it.
    /// </summary>
    public class UIBackToRaftPopup : AbstractPanel
    {
        [SerializeField] private Text _objects;
        [SerializeField] private Text _containers;
        [SerializeField] private UISimpleButton _close;
        [SerializeField] private UISimpleButton _cancel;
        [SerializeField] private UISimpleButton _backToRaft;

        public void Listen(Action onClose, Action onCancel, Action onBackToRaft)
        {
            _close.Listen(onClose);
            _cancel.Listen(onCancel);
            _backToRaft.Listen(onBackToRaft);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
            _cancel.Unlisten();
            _backToRaft.Unlisten();
        }

        public void SetCount(int objects, int containers)
        {
            _objects.text = objects.ToString();
            _containers.text = containers.ToString();
        }
    }
}
