using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// The HUD is built and listening.
    /// </summary>
    public class OnInterfaceInitialized : Signal<OnInterfaceInitialized> { }
}
