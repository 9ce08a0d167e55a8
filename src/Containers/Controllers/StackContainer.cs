/*
 * Put first asks IsEnoughSpace, then tops up existing stacks in one pass and fills empty cells in
 * a second, so a put either lands whole or changes nothing. Put and IsEnoughSpace match cells
 * against the Item that _items gives for the thing, while Remove and Count compare the cell's
 * Thing.Uid with the ThingType. Each cell change fires its storage, so a listener added through
 * Listen can be called several times by one Put or Remove.
 */
using System;
using Containers.Models;
using Things.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// Counts things across its storages as stacks: Put tops up stacks of the same thing and then
    /// fills empty cells, Remove takes from the storages in the order given.
    /// </summary>
    public class StackContainer
    {
        private readonly Items _items;
        private readonly Storage[] _storages;

        public StackContainer(Items items, params Storage[] storages)
        {
            _items = items;
            _storages = storages;
        }

        /// <summary>
        /// The first storage.
        /// </summary>
        public Storage Storage => _storages[0];

        /// <summary>
        /// Puts the whole count or nothing; answers whether it fitted.
        /// </summary>
        public bool Put(ThingType thing, int count)
        {
            var item = _items.Get(thing);
            // Room is checked before any cell is touched, which makes the put all or nothing; a
            // thing unknown to _items is refused.
            if (item == null || !IsEnoughSpace(thing, count))
            {
                return false;
            }

            foreach (var storage in _storages)
            {
                foreach (var cell in storage.Cells)
                {
                    // Example with StackSize 10, cells [7, empty, empty] and count 15: this pass
                    // adds 3, leaving 12, and the next pass puts 10 and then 2.
                    if (count == 0) return true;
                    if (cell.Thing != item || cell.Quantity >= item.StackSize) continue;
                    var add = Math.Min(count, item.StackSize - cell.Quantity);
                    cell.Add(add);
                    count -= add;
                }
            }

            foreach (var storage in _storages)
            {
                foreach (var cell in storage.Cells)
                {
                    if (count == 0) return true;
                    if (!cell.IsEmpty()) continue;
                    var add = Math.Min(count, item.StackSize);
                    cell.Put(item, add);
                    count -= add;
                }
            }

            // The count is checked at the top of each cell, so a put that ends on the very last
            // cell is confirmed only here.
            return count == 0;
        }

        /// <summary>
        /// Takes count of thing, first storage first; takes what there is when there is less.
        /// </summary>
        public void Remove(ThingType thing, int count = 1)
        {
            foreach (var storage in _storages)
            {
                foreach (var cell in storage.Cells)
                {
                    // A count of zero or less takes nothing; with count 5 and stacks of 3 and 4,
                    // the first stack empties and the second keeps 2.
                    if (count <= 0) return;
                    if (cell.IsEmpty() || !cell.Thing.Uid.Equals(thing)) continue;
                    var take = Math.Min(count, cell.Quantity);
                    cell.Remove(take);
                    count -= take;
                }
            }
        }

        public bool IsEnoughSpace(ThingType thing, int count)
        {
            var item = _items.Get(thing);
            if (item == null)
            {
                return false;
            }

            var room = 0;
            foreach (var storage in _storages)
            {
                foreach (var cell in storage.Cells)
                {
                    if (cell.IsEmpty())
                    {
                        // An empty cell counts as one full stack of this thing; cells holding
                        // another thing add no room.
                        room += item.StackSize;
                    }
                    else if (cell.Thing == item && cell.Quantity < item.StackSize)
                    {
                        room += item.StackSize - cell.Quantity;
                    }
                }
            }

            return room >= count;
        }

        public bool Contains(ThingType thing)
        {
            return Count(thing) > 0;
        }

        public int Count(ThingType thing)
        {
            var count = 0;
            foreach (var storage in _storages)
            {
                foreach (var cell in storage.Cells)
                {
                    if (!cell.IsEmpty() && cell.Thing.Uid.Equals(thing))
                    {
                        count += cell.Quantity;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Attaches to every storage, so a change in any of them is reported; Unlisten needs the
        /// same delegate to detach.
        /// </summary>
        public void Listen(Action onChanged)
        {
            foreach (var storage in _storages)
            {
                storage.Listen(onChanged);
            }
        }

        public void Unlisten(Action onChanged)
        {
            foreach (var storage in _storages)
            {
                storage.Unlisten(onChanged);
            }
        }
    }
}
