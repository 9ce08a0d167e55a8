using System;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using UnityEngine;
using Zenject;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// Base of every window: it drives its view for the navigation stack. The view is hidden from
    /// the start and shows only while the window is open.
    /// </summary>
    public abstract class AbstractWindowManager : IWindowManager
    {
        private readonly AbstractPanel _view;
        [Inject] private OnBack _onBack;

        protected AbstractWindowManager(AbstractPanel view)
        {
            _view = view;
            _view.Hide();
        }

        public virtual void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public virtual void Detach()
        {
            _view.Detach();
        }

        public virtual void Show()
        {
            _view.Show();
        }

        public virtual void Hide(Action onComplete = null)
        {
            _view.Hide();
            if (onComplete != null)
            {
                onComplete();
            }
            // Hidden by itself (the stack always passes onComplete): it closes, so the stack goes back.
            else
            {
                _onBack?.Fire();
            }
        }

        public virtual void Listen()
        {
        }

        public virtual void Unlisten()
        {
        }
    }
}
