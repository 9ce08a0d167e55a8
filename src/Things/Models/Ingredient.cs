using System;

namespace Things.Models
{
    /// <summary>
    /// An amount of a thing: a recipe slot, a start item, a saved item or a reward.
    /// </summary>
    [Serializable]
    public class Ingredient
    {
        public ThingType Thing;
        public int Amount;

        /// <summary>
        /// The thing's data, filled by whoever builds the ingredient; not saved.
        /// </summary>
        public Item Item { get; set; }
    }
}
