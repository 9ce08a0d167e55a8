using System;
using Acme.Gui.Abstractions;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.Survival.Islands.Windows.View
{
    /// <summary>
    /// A pop-up with a close button and one action button. Listen replaces the earlier handlers,
    /// so a reopened pop-up answers each click once.
    /// </summary>
    public class UIPopupWindow1Button : AbstractPanel
    {
        [SerializeField] private Button _close;
        [SerializeField] private Button _button;

        public void Listen(Action onClose, Action onButton)
        {
            Unlisten();
            _close.onClick.AddListener(() => onClose());
            _button.onClick.AddListener(() => onButton());
        }

        public override void Unlisten()
        {
            _close.onClick.RemoveAllListeners();
            _button.onClick.RemoveAllListeners();
        }
    }
}
