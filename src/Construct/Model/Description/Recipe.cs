using System;
using Things.Enums;
using Things.Models;

namespace Construct.Model.Description
{
    /// <summary>
    /// How a thing is made: its ingredients (an empty uid keeps a slot free), the tool needed, the
    /// player level, and for stations the seconds one batch takes.
    /// </summary>
    [Serializable]
    public class Recipe
    {
        public string Uid;
        public ThingClass Kind;
        public int Level;
        public Ingredient Result;
        public Ingredient[] Ingredients = new Ingredient[0];
        public ThingType[] Tools = new ThingType[0];
        public int Time;
        /// <summary>
        /// Made only by a station, so not listed in the crafting window.
        /// </summary>
        public bool Station;

        /// <summary>
        /// The ingredients a station takes, slot by slot.
        /// </summary>
        public Ingredient[] Consume => Ingredients;

        /// <summary>
        /// The result's icon name.
        /// </summary>
        public string Icon => Result.Item != null ? Result.Item.Icon : null;
    }
}
