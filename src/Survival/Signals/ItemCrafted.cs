using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A craft has finished and its result is in the inventory.
    /// </summary>
    public class ItemCrafted : Signal<ItemCrafted>
    {
    }
}
