using System;
using UnityEngine;

namespace Survival.Components
{
    /// <summary>
    /// Marks a floating pickup with its thing's uid. OnDestroy fires once when the pickup goes
    /// away (picked up or retired).
    /// </summary>
    public class PickableComponent : MonoBehaviour
    {
        public string Uid;
        public bool Special;

        public event Action OnDestroy = () => { };

        public void Enable()
        {
            gameObject.SetActive(true);
            enabled = true;
        }

        private void OnDisable()
        {
            OnDestroy();
            OnDestroy = () => { };
        }
    }
}
