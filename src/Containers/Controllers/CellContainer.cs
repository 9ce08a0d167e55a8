using Containers.Models;
using Things.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// Cell-by-cell access to one or more storages, indexed as one row (the first storage's cells,
    /// then the next one's).
    /// </summary>
    public class CellContainer
    {
        private readonly Items _items;
        private readonly Storage[] _storages;

        public CellContainer(Items items, params Storage[] storages)
        {
            _items = items;
            _storages = storages;
        }

        /// <summary>
        /// The first storage.
        /// </summary>
        public Storage Storage => _storages[0];

        public Storage[] Storages => _storages;

        public Cell Get(int index)
        {
            foreach (var storage in _storages)
            {
                if (index < storage.Cells.Length)
                {
                    return storage.Cells[index];
                }

                index -= storage.Cells.Length;
            }

            return null;
        }

        /// <summary>
        /// Index of the first empty cell, or -1 when all are taken.
        /// </summary>
        public int FindFirstEmpty()
        {
            var index = 0;
            foreach (var storage in _storages)
            {
                foreach (var cell in storage.Cells)
                {
                    if (cell.IsEmpty())
                    {
                        return index;
                    }

                    index++;
                }
            }

            return -1;
        }

        /// <summary>
        /// Puts amount of thing into cell index. A cell that holds another thing, or an index past
        /// the end, sends the things to the first empty cell instead.
        /// </summary>
        public void Put(int index, ThingType thing, int amount)
        {
            var item = _items.Get(thing);
            if (item == null)
            {
                return;
            }

            var cell = index >= 0 ? Get(index) : null;
            if (cell == null || (!cell.IsEmpty() && cell.Thing != item))
            {
                cell = Get(FindFirstEmpty());
            }

            if (cell != null)
            {
                cell.Put(item, amount);
            }
        }
    }
}
