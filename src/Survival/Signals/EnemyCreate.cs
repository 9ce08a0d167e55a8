using DefaultNamespace.Survival.Ai.Enemy;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// An enemy came to life; the hint button starts tracking it.
    /// </summary>
    public class EnemyCreate : Signal<BaseEnemyManager, EnemyCreate> { }
}
