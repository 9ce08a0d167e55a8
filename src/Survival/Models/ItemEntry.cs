using System;

namespace Survival.Models
{
    /// <summary>
    /// One possible loot entry: a thing, how many, its weight in the draw, and whether it belongs
    /// to the special draw.
    /// </summary>
    [Serializable]
    public class ItemEntry
    {
        public string Uid;
        public int Count = 1;
        public float Chance = 1;
        public bool Special;
    }
}
