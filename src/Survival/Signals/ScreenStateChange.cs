using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// The screen that is now open over the game.
    /// </summary>
    public class ScreenStateChange : Signal<ScreenState, ScreenStateChange> { }
}
