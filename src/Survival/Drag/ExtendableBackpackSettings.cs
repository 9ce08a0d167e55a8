using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Survival.Drag
{
    /// <summary>
    /// The sizes a storage can be extended to, each with its price in dublons, smallest first.
    /// </summary>
    [CreateAssetMenu(menuName = "Survival/ExtendableBackpackSettings", fileName = "ExtendableBackpackSettings")]
    public class ExtendableBackpackSettings : ScriptableObject
    {
        [SerializeField] private List<Entry> _storages = new List<Entry>();

        public int MaxSize(string uid)
        {
            return Find(uid).Sizes.Last().Size;
        }

        /// <summary>
        /// The first size above current, and its cost.
        /// </summary>
        public void Next(string uid, int current, out int size, out int cost)
        {
            var next = Find(uid).Sizes.First(x => x.Size > current);
            size = next.Size;
            cost = next.Cost;
        }

        private Entry Find(string uid)
        {
            return _storages.First(x => x.Uid == uid);
        }

        [Serializable]
        public class Entry
        {
            public string Uid;
            public List<Step> Sizes = new List<Step>();
        }

        [Serializable]
        public class Step
        {
            public int Size;
            public int Cost;
        }
    }
}
