using UnityEngine;

namespace Construct.Logic
{
    /// <summary>
    /// Maps world positions to the raft grid. A platform is one unit wide; grid X = 15 + 2x and
    /// grid Y = 15 + 2z, so platforms sit at odd grid values and walls on the even values between
    /// them; floors are one unit high (grid Z = y).
    /// </summary>
    public class Coordinates
    {
        private const int ORIGIN = 15;

        /// <summary>
        /// Snaps a world point to the nearest platform centre or wall edge.
        /// </summary>
        public Vector3 ToPosition(Vector3 hit)
        {
            return new Vector3(Mathf.Round(hit.x * 2) / 2, Mathf.Round(hit.y), Mathf.Round(hit.z * 2) / 2);
        }

        public GridPosition ToGrid(Vector3 position)
        {
            return new GridPosition
            {
                X = ORIGIN + Mathf.RoundToInt(position.x * 2),
                Y = ORIGIN + Mathf.RoundToInt(position.z * 2),
                Z = Mathf.RoundToInt(position.y)
            };
        }

        /// <summary>
        /// Walls between two platforms along x are turned a quarter.
        /// </summary>
        public Quaternion Orientation(GridPosition location)
        {
            return IsWall(location) && location.X % 2 == 0 ? Quaternion.Euler(0, 90, 0) : Quaternion.identity;
        }

        public bool IsPlatform(GridPosition location)
        {
            return IsOdd(location.X) && IsOdd(location.Y);
        }

        public bool IsWall(GridPosition location)
        {
            return IsOdd(location.X) != IsOdd(location.Y);
        }

        private static bool IsOdd(int value)
        {
            return (value & 1) == 1;
        }
    }
}
