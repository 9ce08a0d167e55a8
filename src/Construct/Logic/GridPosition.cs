namespace Construct.Logic
{
    /// <summary>
    /// A spot on the raft grid: X and Y across the water (platforms at odd values, walls between
    /// them), Z the floor level.
    /// </summary>
    public struct GridPosition
    {
        public int X;
        public int Y;
        public int Z;
    }
}
