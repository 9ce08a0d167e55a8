using Things.Models;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A food or consumable item was eaten or drunk; its effect goes to the player's statuses.
    /// </summary>
    public class Consume : Signal<Item, Consume> { }
}
