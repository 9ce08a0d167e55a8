namespace Construct.Air
{
    /// <summary>
    /// Where on the grid a construction sits: a floor platform (Ground), on top of a platform
    /// (Center), or on the edge between two platforms (Wall).
    /// </summary>
    public enum Air
    {
        Ground,
        Center,
        Wall
    }
}
