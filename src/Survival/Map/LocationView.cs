using System;
using Acme.Gui.Abstractions;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Map
{
    /// <summary>
    /// A location's picture on the map with the button that enters it.
    /// </summary>
    public class LocationView : AbstractPanel
    {
        [SerializeField] private Button _button;

        public void Listen(Action onButton)
        {
            _button.onClick.AddListener(() => onButton());
        }

        public override void Unlisten()
        {
            _button.onClick.RemoveAllListeners();
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public void SetState(bool state)
        {
            gameObject.SetActive(state);
        }
    }
}
