using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A pickable uid to spawn at once (debug).
    /// </summary>
    public class TestSpawnPickable : Signal<string, TestSpawnPickable> { }
}
