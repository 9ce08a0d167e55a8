using System;
using UnityEngine;

namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A window on the navigation stack: attached under the HUD and shown when opened, listening
    /// only while it is the top window.
    /// </summary>
    public interface IWindowManager
    {
        void Attach(Transform parent);
        void Detach();
        void Show();
        void Hide(Action onComplete = null);
        void Listen();
        void Unlisten();
    }
}
