using System;
using UnityEngine;

namespace Survival.Widgets.UI.Button
{
    /// <summary>
    /// A button that runs one callback: Listen replaces the callback, Unlisten drops it. It sits on
    /// the same object as its UnityEngine.UI.Button.
    /// </summary>
    public class UISimpleButton : MonoBehaviour
    {
        private UnityEngine.UI.Button _button;

        private UnityEngine.UI.Button Button
        {
            get
            {
                if (_button == null)
                {
                    _button = GetComponent<UnityEngine.UI.Button>();
                    if (_button == null)
                        _button = gameObject.AddComponent<UnityEngine.UI.Button>();
                }

                return _button;
            }
        }

        public bool Interactable
        {
            get { return Button.interactable; }
            set { Button.interactable = value; }
        }

        public void Listen(Action onClick)
        {
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(() => onClick());
        }

        public void Unlisten()
        {
            Button.onClick.RemoveAllListeners();
        }
    }
}
