using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// What a new player starts with, in the backpack and on the belt (belt entry i goes to belt
    /// cell i).
    /// </summary>
    [CreateAssetMenu(menuName = "Things/StartIngridients", fileName = "StartIngridients")]
    public class StartIngridients : ScriptableObject
    {
        public Ingredient[] Backpack = new Ingredient[0];
        public Ingredient[] Belt = new Ingredient[0];
    }
}
