namespace Survival.Ai.Enemy
{
    /// <summary>
    /// How a step of an enemy's sequence ended; it picks the step that follows.
    /// </summary>
    public enum TypeEndAction
    {
        Done = 0,
        Fail = 1
    }
}
