using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Zenject;

namespace Acme.Gui
{
    /// <summary>
    /// The scene's entry: opens the window T, bound to it as IWindowManager, once the scene is
    /// built. It stays the bottom window.
    /// </summary>
    public class CodePoint<T> : IInitializable where T : IWindowManager
    {
        private readonly IWindowManager _window;
        private readonly NavigationStack _navigation;

        public CodePoint(IWindowManager window, NavigationStack navigation)
        {
            _window = window;
            _navigation = navigation;
        }

        public void Initialize()
        {
            _navigation.Open(_window, null);
        }
    }
}
