using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A hit on the player: the attacker uid and the damage.
    /// </summary>
    public class Damage : Signal<Damage, string, int> { }
}
