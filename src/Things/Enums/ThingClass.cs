namespace Things.Enums
{
    /// <summary>
    /// Kind of a thing: decides whether it can be eaten, equipped, built once, and so on.
    /// </summary>
    public enum ThingClass
    {
        Resource,
        Food,
        Consumable,
        Tools,
        Build,
        SingleBuild,
        Special
    }
}
