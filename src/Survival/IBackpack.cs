using Acme.Gui.Interfaces;

namespace Survival
{
    /// <summary>
    /// A panel of the backpack window, found there by its Uid.
    /// </summary>
    public interface IBackpack : IPanel
    {
    }
}
