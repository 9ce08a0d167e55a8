using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// True while the bonfire step of the tutorial runs.
    /// </summary>
    public class BonfireTutorial : Signal<bool, BonfireTutorial> { }
}
