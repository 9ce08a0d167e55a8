using UnityEngine;
using Zenject;

namespace Acme.Gui
{
    /// <summary>
    /// Builds the one scene copy of a window's view prefab, through PrefabsFactory.
    /// </summary>
    public class UiControllerFactory<T> : IFactory<T> where T : Object
    {
        private readonly T _prefab;
        private readonly PrefabsFactory _factory;

        public UiControllerFactory(T prefab, PrefabsFactory factory)
        {
            _prefab = prefab;
            _factory = factory;
        }

        public T Create()
        {
            return _factory.Create(_prefab);
        }
    }
}
