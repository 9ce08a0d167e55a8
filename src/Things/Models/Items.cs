/*
 * Looks up item data by uid, building a uid dictionary from the asset's list on the first Get and
 * reusing it afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// The item database; Get answers null for an unknown uid.
    /// </summary>
    [CreateAssetMenu(menuName = "Things/Items", fileName = "Items")]
    public class Items : ScriptableObject
    {
        [SerializeField] private List<Item> _items = new List<Item>();

        private Dictionary<string, Item> _byUid;

        public Item Get(string uid)
        {
            if (_byUid == null)
            {
                _byUid = new Dictionary<string, Item>();
                foreach (var item in _items)
                {
                    // Assigning through the indexer lets a duplicate uid keep the last entry in
                    // the list instead of throwing.
                    _byUid[item.Uid.Uid] = item;
                }
            }

            Item found;
            // A null uid returns null before the lookup, because TryGetValue would throw on a null
            // key.
            return uid != null && _byUid.TryGetValue(uid, out found) ? found : null;
        }

        public Item Get(ThingType type)
        {
            return type == null ? null : Get(type.Uid);
        }
    }
}
