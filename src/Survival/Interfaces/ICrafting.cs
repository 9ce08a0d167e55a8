using Acme.Gui.Interfaces;

namespace Survival.Interfaces
{
    /// <summary>
    /// A panel of the crafting window, found there by its Uid ("Recipes", "CraftInfo").
    /// </summary>
    public interface ICrafting : IPanel
    {
    }
}
