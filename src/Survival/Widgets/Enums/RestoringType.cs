namespace Survival.Widgets.Enums
{
    /// <summary>
    /// The statuses that a video can top up.
    /// </summary>
    public enum RestoringType
    {
        Hunger,
        Thirst
    }
}
