namespace Survival.Signals
{
    /// <summary>
    /// Which screen is open over the game; None is the plain HUD.
    /// </summary>
    public enum ScreenState
    {
        None,
        Pause,
        Backpack,
        Crafting
    }
}
