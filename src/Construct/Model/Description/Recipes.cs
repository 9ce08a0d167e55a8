using System.Collections.Generic;
using System.Linq;
using Things.Models;
using UnityEngine;

namespace Construct.Model.Description
{
    /// <summary>
    /// Every recipe, for the crafting window and for the stations.
    /// </summary>
    [CreateAssetMenu(menuName = "Construct/Recipes", fileName = "Recipes")]
    public class Recipes : ScriptableObject
    {
        [SerializeField] private List<Recipe> _recipes = new List<Recipe>();

        /// <summary>
        /// The recipes with their things' data filled in from items.
        /// </summary>
        public Recipe[] All(Items items)
        {
            foreach (var recipe in _recipes)
            {
                recipe.Result.Item = items.Get(recipe.Result.Thing);
                foreach (var ingredient in recipe.Ingredients)
                {
                    ingredient.Item = items.Get(ingredient.Thing);
                }
            }

            return _recipes.ToArray();
        }
    }
}
