using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// True hides the belt bar (while swimming), false shows it again.
    /// </summary>
    public class HideBeltBar : Signal<bool, HideBeltBar> { }
}
