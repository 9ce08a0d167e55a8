/*
 * Contract for panels that attach to a transform and switch their listeners on and off.
 */
using UnityEngine;

namespace Acme.Gui.Interfaces
{
    public interface IPanel
    {
        string Uid { get; }
        void Attach(Transform parent);
        void Detach();
        void Listen();
        void Unlisten();
    }
}
