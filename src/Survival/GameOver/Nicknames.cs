namespace Survival.GameOver
{
    /// <summary>
    /// Player nicknames of the game-over screen; bound by GameOverInstaller.
    /// </summary>
    public class Nicknames
    {
    }
}
