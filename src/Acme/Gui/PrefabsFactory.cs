using UnityEngine;
using Zenject;

namespace Acme.Gui
{
    /// <summary>
    /// Makes scene copies of prefabs under the HUD's interface. A copy starts inactive (a window's
    /// view is hidden until its window opens) and is injected before it first wakes.
    /// </summary>
    public class PrefabsFactory
    {
        private readonly DiContainer _container;
        private readonly UIHudInterface _hudInterface;

        public PrefabsFactory(DiContainer container, UIHudInterface hudInterface)
        {
            _container = container;
            _hudInterface = hudInterface;
        }

        public T Create<T>(T prefab) where T : Object
        {
            var prefabObject = GameObjectOf(prefab);
            var wasActive = prefabObject.activeSelf;
            // The prefab is switched off while it is copied, so the copy is made inactive.
            prefabObject.SetActive(false);
            var instance = Object.Instantiate(prefab, _hudInterface.transform, false);
            prefabObject.SetActive(wasActive);

            _container.InjectGameObject(GameObjectOf(instance));
            return instance;
        }

        private static GameObject GameObjectOf(Object target)
        {
            return target as GameObject ?? ((Component)target).gameObject;
        }
    }
}
