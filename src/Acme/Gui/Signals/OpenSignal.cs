using System;
using Acme.Gui.Interfaces;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// Opens the window T when fired. Got from WindowsController.Window&lt;T&gt;().
    /// </summary>
    public class OpenSignal<T> where T : IWindowManager
    {
        private readonly Action _open;

        public OpenSignal(Action open)
        {
            _open = open;
        }

        public void Fire()
        {
            _open();
        }
    }

    /// <summary>
    /// Opens the window T with an argument, which T receives through IOpen&lt;TParam&gt;.Open before
    /// it is shown. Got from WindowsController.Window&lt;T, TParam&gt;().
    /// </summary>
    public class OpenSignal<T, TParam> where T : IWindowManager, IOpen<TParam>
    {
        private readonly Action<TParam> _open;

        public OpenSignal(Action<TParam> open)
        {
            _open = open;
        }

        public void Fire(TParam value)
        {
            _open(value);
        }
    }
}
