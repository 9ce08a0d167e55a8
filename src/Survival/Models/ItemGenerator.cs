/*
 * Keeps weighted pickup entries and draws one: Initialize sums the weights, Get rolls against that
 * sum, and Get(uid) looks an entry up directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// Draws floating pickups by weight.
    /// </summary>
    [CreateAssetMenu(menuName = "Survival/ItemGenerator", fileName = "ItemGenerator")]
    public class ItemGenerator : ScriptableObject
    {
        [SerializeField] private List<Entry> _items = new List<Entry>();

        /// <summary>
        /// Sum of all Chance values; 0 until Initialize runs after the list is filled.
        /// </summary>
        private float _total;

        public void Initialize()
        {
            _total = _items.Sum(x => x.Chance);
        }

        /// <summary>
        /// A weighted random pickup, or null when there is none.
        /// </summary>
        public IPickable Get()
        {
            var value = UnityEngine.Random.Range(0, _total);
            foreach (var item in _items)
            {
                // With chances 1 and 3 (total 4), a roll of 2.5 passes the first, leaves 1.5, and
                // picks the second.
                if (value < item.Chance)
                {
                    return item;
                }

                value -= item.Chance;
            }

            // Reached when the roll is not below any remaining weight, as Range can return its
            // maximum; null when the list is empty.
            return _items.LastOrDefault();
        }

        public IPickable Get(string uid)
        {
            return _items.FirstOrDefault(x => x.Uid == uid);
        }

        [Serializable]
        public class Entry : IPickable
        {
            [SerializeField] private string _uid;
            [SerializeField] private bool _special;
            public float Chance = 1;

            public string Uid => _uid;
            public bool Special => _special;
        }
    }
}
