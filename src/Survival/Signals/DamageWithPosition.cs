using UnityEngine;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A hit on the player: the attacker uid, the damage and where the attacker stands.
    /// </summary>
    public class DamageWithPosition : Signal<DamageWithPosition, string, int, Vector3> { }
}
