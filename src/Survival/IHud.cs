using Acme.Gui.Interfaces;

namespace Survival
{
    /// <summary>
    /// A panel of the in-game HUD; HudPanelManager attaches and listens every bound one.
    /// </summary>
    public interface IHud : IPanel
    {
    }
}
