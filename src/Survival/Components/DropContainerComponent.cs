/*
 * Marks a scene object as a drop container with a model Uid and a container type. It raises
 * OnDestroy when the component is disabled, then drops all subscribers.
 */
using System;
using UnityEngine;

namespace Survival.Components {
    [Serializable]
    public class DropContainerComponent : MonoBehaviour {
        public string Uid;
        public Controllers.DropContainerManager.Container.ContainerType Type;
        public event Action OnDestroy = () => { };
        private void OnDisable() {
            OnDestroy();
            OnDestroy = () => { };
        }


    }
    public class DropContainerEnums {
        public enum Type { Opened, Closed }
    }
}
