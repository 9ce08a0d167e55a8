using Zenject;

namespace LoadLevelManager.Signals
{
    /// <summary>
    /// The current scene is about to be replaced by another one.
    /// </summary>
    public class UnloadLevel : Signal<UnloadLevel> { }
}
