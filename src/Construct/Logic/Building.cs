using Construct.Model;
using UnityEngine;

namespace Construct.Logic
{
    /// <summary>
    /// What is already built around a grid spot.
    /// </summary>
    public class Building
    {
        private readonly Builder _builder;
        private readonly Coordinates _coordinates;

        public Building(Builder builder, Coordinates coordinates)
        {
            _builder = builder;
            _coordinates = coordinates;
        }

        /// <summary>
        /// Whether a floor platform is next to location on its level: a platform beside a
        /// platform spot, or on either side of a wall spot.
        /// </summary>
        public bool IsGroundConnected(GridPosition location, Air.Air placement)
        {
            var step = _coordinates.IsPlatform(location) ? 2 : 1;
            return _builder.IsBuilt(location.X + step, location.Y, location.Z, Air.Air.Ground)
                   || _builder.IsBuilt(location.X - step, location.Y, location.Z, Air.Air.Ground)
                   || _builder.IsBuilt(location.X, location.Y + step, location.Z, Air.Air.Ground)
                   || _builder.IsBuilt(location.X, location.Y - step, location.Z, Air.Air.Ground);
        }

        /// <summary>
        /// Whether nothing of the same placement is built at position.
        /// </summary>
        public bool IsEmpty(Vector3 position, Air.Air placement)
        {
            var location = _coordinates.ToGrid(position);
            return !_builder.IsBuilt(location.X, location.Y, location.Z, placement);
        }
    }
}
