using System;
using Things.Enums;

namespace Things.Models
{
    /// <summary>
    /// Data of one thing: its kind, icon, stack size and what eating it does.
    /// </summary>
    [Serializable]
    public class Item
    {
        public ThingType Uid;
        public ThingClass Kind;
        public int StackSize = 1;
        /// <summary>
        /// Name of the icon sprite.
        /// </summary>
        public string Icon;
        public Consumption OnConsume = new Consumption();

        [Serializable]
        public class Consumption
        {
            /// <summary>
            /// Whether one unit is used up when consumed.
            /// </summary>
            public bool Remove;
            public float Health;
            public float Hunger;
            public float Thirst;
            /// <summary>
            /// Uid of the thing put back after use (an empty bottle for a full one), or empty.
            /// </summary>
            public string Replacement;
        }
    }
}
