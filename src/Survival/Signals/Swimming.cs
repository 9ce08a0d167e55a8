using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// True when the player enters the water, false when leaving it.
    /// </summary>
    public class Swimming : Signal<bool, Swimming> { }
}
