using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// The backpack window closed from a panel other than the info and loot panels.
    /// </summary>
    public class BackpackClose : Signal<BackpackClose> { }
}
