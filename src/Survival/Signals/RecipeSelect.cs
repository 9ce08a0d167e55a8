using Construct.Model.Description;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A recipe was picked in the recipe list.
    /// </summary>
    public class RecipeSelect : Signal<Recipe, RecipeSelect>
    {
    }
}
