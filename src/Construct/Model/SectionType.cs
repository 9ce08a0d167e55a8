namespace Construct.Model
{
    /// <summary>
    /// What a construction needs beneath or beside it to stand.
    /// </summary>
    public enum SectionType
    {
        Ground,
        AirGround,
        Center,
        Wall,
        InWater,
        InWaterConnected
    }
}
