using System;
using System.Collections.Generic;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Zenject;

namespace Acme.Gui.Controllers
{
    /// <summary>
    /// Hands out the open signal of each window. A window manager is taken from the container when
    /// it is first opened: the bound one if there is a binding, else a new one made by the
    /// container.
    /// </summary>
    public class WindowsController
    {
        private readonly DiContainer _container;
        private readonly NavigationStack _navigation;
        private readonly SignalManager _signals;
        private readonly Dictionary<Type, IWindowManager> _windows = new Dictionary<Type, IWindowManager>();

        public WindowsController(DiContainer container, NavigationStack navigation, SignalManager signals)
        {
            _container = container;
            _navigation = navigation;
            _signals = signals;
        }

        public OpenSignal<T> Window<T>() where T : class, IWindowManager
        {
            return _signals.Get(() => new OpenSignal<T>(() => _navigation.Open(Get<T>(), null)));
        }

        public OpenSignal<T, TParam> Window<T, TParam>() where T : class, IWindowManager, IOpen<TParam>
        {
            return _signals.Get(() => new OpenSignal<T, TParam>(value =>
            {
                var window = Get<T>();
                _navigation.Open(window, () => window.Open(value));
            }));
        }

        private T Get<T>() where T : class, IWindowManager
        {
            if (_windows.TryGetValue(typeof(T), out var known))
            {
                return (T)known;
            }

            var window = _container.TryResolve<T>() ?? _container.Instantiate<T>();
            _windows.Add(typeof(T), window);
            return window;
        }
    }
}
