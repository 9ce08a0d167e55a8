using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A status fell low (true) or recovered (false); carries the status uid.
    /// </summary>
    public class LowStatusSignal : Signal<LowStatusSignal, bool, string> { }
}
