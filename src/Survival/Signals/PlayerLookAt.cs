using UnityEngine;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Turns the player's view to a world position; the controls stay off for the given seconds.
    /// </summary>
    public class PlayerLookAt : Signal<PlayerLookAt, Vector3, float> { }
}
