/*
 * Panel for the nearest-enemy indicator. It forwards its button callback, sets its icon sprite
 * from a string key, and shows or hides itself by toggling its own GameObject.
 */
using System;
using Acme.Gui.Abstractions;
using Other.UISupport;
using Survival.Widgets.UI.Button;
using UI.ContainerUI;
using UnityEngine;
using UnityEngine.UI;

namespace EnemyNotificationSystem.Static
{
    public class UIStaticENSPanel : AbstractPanel
    {
        [SerializeField] private Image _icon;
        [SerializeField] private UISimpleButton _button;

        /// <summary>
        /// activeSelf reads only this object's own flag, so it matches what Show last set even when
        /// a parent is inactive.
        /// </summary>
        public bool IsActive => gameObject.activeSelf;

        public void Listen(Action onLookAt)
        {
            _button.Listen(onLookAt);
        }
        public void Unlisten()
        {
            _button.Unlisten();
        }

        public void SetIcon(string icon)
        {
            UISupport.SetSprite(_icon,icon);
        }

        public void Show(bool cond)
        {
            gameObject.SetActive(cond);
        }
    }
}
