using Acme.Gui.Interfaces;
using UnityEngine;

namespace Survival.Map
{
    /// <summary>
    /// A place on the map: a panel under its uid with a position and an on/off state.
    /// </summary>
    public interface ILocation : IPanel
    {
        Vector3 GetPosition();
        void SetState(bool state);
    }
}
