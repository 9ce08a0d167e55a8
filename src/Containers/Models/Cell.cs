using System;
using Things.Models;

namespace Containers.Models
{
    /// <summary>
    /// One slot: a thing and how many of it. Every change is reported to the owning storage.
    /// </summary>
    public class Cell
    {
        private Action _changed;

        public Item Thing { get; private set; }
        public int Quantity { get; private set; }
        public float Durability { get; private set; }

        /// <summary>
        /// Set while this cell is the source picked by the selection.
        /// </summary>
        public bool Selected { get; set; }

        public float DurabilityPercent => Durability;

        public Cell(Action changed)
        {
            _changed = changed;
        }

        /// <summary>
        /// Adds count of item; an empty cell takes the item, a cell holding it grows.
        /// </summary>
        public void Put(Item item, int count)
        {
            if (item == null || count <= 0)
            {
                return;
            }

            if (Thing == null)
            {
                Thing = item;
                Quantity = 0;
            }

            Quantity += count;
            Changed();
        }

        public void Set(Item item, int count, float durability)
        {
            Thing = count > 0 ? item : null;
            Quantity = Thing == null ? 0 : count;
            Durability = durability;
            Changed();
        }

        public void Add(int count)
        {
            if (Thing == null)
            {
                return;
            }

            Quantity += count;
            Changed();
        }

        /// <summary>
        /// Takes count away; the cell empties when nothing is left.
        /// </summary>
        public void Remove(int count)
        {
            Quantity -= count;
            if (Quantity <= 0)
            {
                Thing = null;
                Quantity = 0;
                Durability = 0;
                Selected = false;
            }

            Changed();
        }

        public void Reset()
        {
            Thing = null;
            Quantity = 0;
            Durability = 0;
            Selected = false;
            Changed();
        }

        public bool IsEmpty()
        {
            return Thing == null || Quantity <= 0;
        }

        private void Changed()
        {
            if (_changed != null)
            {
                _changed();
            }
        }
    }
}
