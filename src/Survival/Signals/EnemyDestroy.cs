using DefaultNamespace.Survival.Ai.Enemy;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// An enemy died; it counts as a kill.
    /// </summary>
    public class EnemyDestroy : Signal<BaseEnemyManager, EnemyDestroy> { }
}
