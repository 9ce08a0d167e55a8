using System;

namespace Containers.Models
{
    /// <summary>
    /// A sized row of cells. Storages made by ContainersFactory are shared by uid and kept in the
    /// data service; loot storages are built directly and live only as long as their container.
    /// </summary>
    public class Storage : IStorage
    {
        [Serializable]
        public class Settings
        {
            public int Size;
            public string Uid;
            public bool Resizable;
        }

        private readonly Settings _settings;
        private Cell[] _cells;
        private event Action _onChanged;

        public Storage(Settings settings)
        {
            _settings = settings;
            _cells = new Cell[settings.Size];
            for (var i = 0; i < _cells.Length; i++)
            {
                _cells[i] = new Cell(Fire);
            }
        }

        public string Uid => _settings.Uid;
        public Cell[] Cells => _cells;
        public int Length => _cells.Length;

        /// <summary>
        /// The target cell of the move being checked; SelectionManager sets it before it asks the
        /// filters and clears it after.
        /// </summary>
        public Cell Selected { get; set; }

        /// <summary>
        /// Grows (or shrinks) to size cells, keeping the contents of the cells that remain.
        /// </summary>
        public void Resize(int size)
        {
            var cells = new Cell[size];
            for (var i = 0; i < size; i++)
            {
                cells[i] = i < _cells.Length ? _cells[i] : new Cell(Fire);
            }

            _cells = cells;
            _settings.Size = size;
            Fire();
        }

        public void Listen(Action onChanged)
        {
            _onChanged += onChanged;
        }

        public void Unlisten(Action onChanged)
        {
            _onChanged -= onChanged;
        }

        public void Fire()
        {
            if (_onChanged != null)
            {
                _onChanged();
            }
        }
    }
}
