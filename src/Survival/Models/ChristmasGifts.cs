using System.Collections.Generic;
using Things.Models;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// The things the Christmas tree can give, by uid.
    /// </summary>
    [CreateAssetMenu(menuName = "Survival/ChristmasGifts", fileName = "ChristmasGifts")]
    public class ChristmasGifts : ScriptableObject
    {
        public List<string> List = new List<string>();

        [SerializeField] private Items _items;

        public Item Get(string uid)
        {
            return _items.Get(uid);
        }
    }
}
