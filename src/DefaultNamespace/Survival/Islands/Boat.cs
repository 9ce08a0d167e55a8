using System;

namespace DefaultNamespace.Survival.Islands
{
    /// <summary>
    /// How fast the player travels to an island, in metres a second.
    /// </summary>
    [Serializable]
    public class Boat
    {
        public float Speed = 2f;
    }
}
