using System;
using System.Collections.Generic;
using Acme.Gui.Interfaces;
using Acme.Gui.Popups;
using Acme.Gui.Signals;
using UnityEngine;
using Zenject;

namespace Acme.Gui.Controllers
{
    /// <summary>
    /// The open windows of the scene, the top one last. Only the top window listens. A window hides
    /// the one under it; a pop-up leaves it shown. OnBack closes the top window and brings back the
    /// one under it; the bottom window (the scene's entry) stays.
    /// </summary>
    public class NavigationStack : IDisposable
    {
        private readonly List<IWindowManager> _stack = new List<IWindowManager>();
        private readonly OnBack _onBack;
        private readonly UIHudController _controller;
        private readonly UIHudInterface _interface;

        public NavigationStack(OnBack onBack, UIHudController controller, UIHudInterface hudInterface)
        {
            _onBack = onBack;
            _controller = controller;
            _interface = hudInterface;
            _onBack.Listen(Back);
        }

        private IWindowManager Top => _stack.Count > 0 ? _stack[_stack.Count - 1] : null;

        /// <summary>
        /// Opens the window on top: attached under its layer, given its argument by open, shown,
        /// and listening. A window that is already open gets back to the top and takes the
        /// argument anew.
        /// </summary>
        public void Open(IWindowManager window, Action open)
        {
            var index = _stack.IndexOf(window);
            if (index >= 0)
            {
                while (_stack.Count - 1 > index)
                {
                    Back();
                }

                window.Unlisten();
                open?.Invoke();
                window.Listen();
                return;
            }

            var below = Top;
            var layer = window is IPopUp ? WindowLayer.PopUp : WindowLayer.Interface;
            _stack.Add(window);

            if (below != null)
            {
                below.Unlisten();
                if (layer == WindowLayer.Interface)
                {
                    below.Hide(() => { });
                }
            }

            window.Attach(Parent(layer));
            open?.Invoke();
            window.Show();
            window.Listen();
        }

        private void Back()
        {
            if (_stack.Count <= 1)
            {
                return;
            }

            var top = Top;
            _stack.RemoveAt(_stack.Count - 1);
            top.Unlisten();
            top.Hide(top.Detach);

            var below = Top;
            // Under a pop-up the window stayed shown; under a window it was hidden.
            if (!(top is IPopUp))
            {
                below.Show();
            }
            below.Listen();
        }

        private Transform Parent(WindowLayer layer)
        {
            return layer == WindowLayer.PopUp ? _controller.transform : _interface.transform;
        }

        public void Dispose()
        {
            _onBack.Unlisten(Back);
        }
    }
}
