using System;
using System.Collections.Generic;
using System.Linq;
using Containers;
using Containers.Controllers;
using Containers.Models;
using Things.Models;

namespace Survival.Controllers
{
    /// <summary>
    /// Moves things between the inventory's storages and the storages registered by the open
    /// panel: the first click picks a cell, the second drops it on another cell (stacking onto
    /// the same thing, else swapping), the same cell again lets go. Picking and dropping happen
    /// only when every filter agrees; a filter gets the cell being picked or put, the index it
    /// goes to and that index's storage, whose Selected is the cell at the index while the
    /// filters run. Clicks go through the click filters, drags through the put filters.
    /// </summary>
    public class SelectionManager
    {
        private readonly CellContainer _inventory;
        private readonly Items _items;
        private readonly List<IStorage> _registered = new List<IStorage>();
        private readonly List<Func<Cell, int, CellContainer, bool>> _filters = new List<Func<Cell, int, CellContainer, bool>>();
        private readonly List<Func<Cell, int, CellContainer, bool>> _putFilters = new List<Func<Cell, int, CellContainer, bool>>();
        private event Action _onRefresh;
        private Cell _selected;

        public SelectionManager(CellContainer inventory, Items items)
        {
            _inventory = inventory;
            _items = items;
        }

        /// <summary>
        /// The picked cell, or null. A picked cell that was emptied meanwhile (its thing used up)
        /// lost its mark and is no longer picked, even if a replacement has landed in it since.
        /// </summary>
        public Cell Selected
        {
            get { return _selected != null && _selected.Selected ? _selected : null; }
            private set { _selected = value; }
        }

        public void Listen(Action onRefresh)
        {
            _onRefresh += onRefresh;
        }

        public void Unlisten(Action onRefresh)
        {
            _onRefresh -= onRefresh;
        }

        public void Register(IStorage storage)
        {
            _registered.Add(storage);
        }

        /// <summary>
        /// A pick inside a storage that goes away is let go.
        /// </summary>
        public void Unregister(IStorage storage)
        {
            _registered.Remove(storage);
            if (Selected != null && storage.Cells.Contains(Selected))
            {
                Deselect();
            }
        }

        public void Filter(Func<Cell, int, CellContainer, bool> filter)
        {
            _filters.Add(filter);
        }

        public void Unfilter(Func<Cell, int, CellContainer, bool> filter)
        {
            _filters.Remove(filter);
        }

        public void PutFilter(Func<Cell, int, CellContainer, bool> filter)
        {
            _putFilters.Add(filter);
        }

        public void PutUnfilter(Func<Cell, int, CellContainer, bool> filter)
        {
            _putFilters.Remove(filter);
        }

        public void Refresh()
        {
            if (_onRefresh != null)
            {
                _onRefresh();
            }
        }

        public void OnClick(int index, IStorage storage)
        {
            Move(index, storage, _filters);
        }

        public void OnDrag(int index, IStorage storage)
        {
            Move(index, storage, _putFilters);
        }

        private void Move(int index, IStorage storage, List<Func<Cell, int, CellContainer, bool>> filters)
        {
            if (index < 0 || index >= storage.Cells.Length || !IsKnown(storage))
            {
                return;
            }

            var cell = storage.Cells[index];
            if (Selected == null)
            {
                if (!cell.IsEmpty() && Allows(filters, cell, index, storage, cell))
                {
                    Selected = cell;
                    cell.Selected = true;
                }
            }
            else if (Selected == cell)
            {
                Deselect();
            }
            else
            {
                if (Allows(filters, Selected, index, storage, cell))
                {
                    Transfer(Selected, cell);
                }

                Deselect();
            }

            Refresh();
        }

        /// <summary>
        /// Asks every filter about putting cell at index of storage, whose Selected is target
        /// meanwhile.
        /// </summary>
        private bool Allows(List<Func<Cell, int, CellContainer, bool>> filters, Cell cell, int index, IStorage storage, Cell target)
        {
            var container = (Storage)storage;
            container.Selected = target;
            var allowed = filters.ToArray().All(filter => filter(cell, index, new CellContainer(_items, container)));
            container.Selected = null;
            return allowed;
        }

        private bool IsKnown(IStorage storage)
        {
            return _registered.Contains(storage) || _inventory.Storages.Contains(storage);
        }

        private void Deselect()
        {
            if (Selected != null)
            {
                Selected.Selected = false;
            }

            Selected = null;
        }

        private static void Transfer(Cell from, Cell to)
        {
            if (to.IsEmpty())
            {
                to.Set(from.Thing, from.Quantity, from.Durability);
                from.Reset();
            }
            else if (to.Thing == from.Thing)
            {
                var moved = Math.Min(from.Quantity, to.Thing.StackSize - to.Quantity);
                if (moved <= 0) return;
                to.Add(moved);
                from.Remove(moved);
            }
            else
            {
                var thing = to.Thing;
                var quantity = to.Quantity;
                var durability = to.Durability;
                to.Set(from.Thing, from.Quantity, from.Durability);
                from.Set(thing, quantity, durability);
            }
        }
    }
}
