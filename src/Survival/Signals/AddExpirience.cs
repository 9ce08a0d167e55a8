using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Experience earned by the player.
    /// </summary>
    public class AddExpirience : Signal<int, AddExpirience> { }
}
