using Things.Models;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// An item type and count that really went into the backpack, for the HUD console.
    /// </summary>
    public class AddItemMessage : Signal<AddItemMessage, ThingType, int> { }
}
