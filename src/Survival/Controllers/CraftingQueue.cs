using Construct.Model.Description;
using Containers.Controllers;
using Survival.Signals;

namespace Survival.Controllers
{
    /// <summary>
    /// Checks and carries out crafts against the inventory (belt first, then backpack).
    /// </summary>
    public class CraftingQueue
    {
        private readonly StackContainer _container;
        private readonly ItemCrafted _crafted;

        public CraftingQueue(StackContainer container, ItemCrafted crafted)
        {
            _container = container;
            _crafted = crafted;
        }

        /// <summary>
        /// True when quantity crafts have all their ingredients and tool, and the results fit.
        /// </summary>
        public bool Check(Recipe recipe, int quantity)
        {
            foreach (var ingredient in recipe.Ingredients)
            {
                if (string.IsNullOrEmpty(ingredient.Thing.Uid)) continue;
                if (_container.Count(ingredient.Thing) < ingredient.Amount * quantity) return false;
            }

            foreach (var tool in recipe.Tools)
            {
                if (!_container.Contains(tool)) return false;
            }

            return _container.IsEnoughSpace(recipe.Result.Thing, recipe.Result.Amount * quantity);
        }

        /// <summary>
        /// Takes the ingredients of quantity crafts and puts their results in.
        /// </summary>
        public void Apply(Recipe recipe, int quantity)
        {
            foreach (var ingredient in recipe.Ingredients)
            {
                if (string.IsNullOrEmpty(ingredient.Thing.Uid)) continue;
                _container.Remove(ingredient.Thing, ingredient.Amount * quantity);
            }

            _container.Put(recipe.Result.Thing, recipe.Result.Amount * quantity);
            _crafted.Fire();
        }
    }
}
