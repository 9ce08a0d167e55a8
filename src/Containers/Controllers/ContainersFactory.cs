/*
 * Every public method resolves its settings through Get, then wraps the resulting storages in a
 * CellContainer or StackContainer, or returns the storage itself as IStorage. When several
 * settings are passed, the view keeps their order, so the first settings own the lowest cell
 * indexes and are emptied first by Remove. Storages are cached by uid, so only the first request
 * for a uid chooses its size and Resizable flag; later settings supply just the uid. A saved size,
 * when present, overrides the requested one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Containers.Models;
using Things.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// Hands out views of the player's storages. Storages are shared by Settings.Uid: every call
    /// with the same uid sees the same cells. A storage is read from the data service when first
    /// asked for and written back whenever it changes.
    /// </summary>
    public class ContainersFactory
    {
        /// <summary>
        /// Prefix of the data-service key: a storage with uid "Bag" is kept under "Containers.Bag".
        /// </summary>
        private const string KEY = "Containers.";

        private readonly Items _items;
        private readonly IDataService _dataService;
        private readonly Dictionary<string, Storage> _storages = new Dictionary<string, Storage>();

        public ContainersFactory(Items items, IDataService dataService)
        {
            _items = items;
            _dataService = dataService;
        }

        public CellContainer Cell(Storage.Settings settings)
        {
            return new CellContainer(_items, Get(settings));
        }

        public IStorage Container(Storage.Settings settings)
        {
            return Get(settings);
        }

        public StackContainer Stack(Storage.Settings settings)
        {
            return new StackContainer(_items, Get(settings));
        }

        public StackContainer SuperStack(params Storage.Settings[] settings)
        {
            return new StackContainer(_items, settings.Select(Get).ToArray());
        }

        public CellContainer MultyCell(Storage.Settings[] settings)
        {
            return new CellContainer(_items, settings.Select(Get).ToArray());
        }

        private Storage Get(Storage.Settings settings)
        {
            Storage storage;
            if (_storages.TryGetValue(settings.Uid, out storage))
            {
                return storage;
            }

            var key = KEY + settings.Uid;
            // Has is checked first, so a missing key gives null and the storage starts from the
            // requested settings.
            var saved = _dataService.Has(key) ? _dataService.GetObject<Saved>(key) : null;
            storage = new Storage(new Storage.Settings
            {
                Uid = settings.Uid,
                Size = saved != null ? saved.Size : settings.Size,
                Resizable = settings.Resizable
            });

            if (saved != null)
            {
                // Loading stops when either the saved entries or the cells run out; an entry with
                // no uid leaves its cell empty.
                for (var i = 0; i < saved.Cells.Count && i < storage.Length; i++)
                {
                    var cell = saved.Cells[i];
                    if (!string.IsNullOrEmpty(cell.Uid))
                    {
                        storage.Cells[i].Set(_items.Get(cell.Uid), cell.Quantity, cell.Durability);
                    }
                }
            }

            // Listening starts only after the cells are filled, so the Set calls above reach no
            // listener and loading does not write the storage straight back.
            _storages.Add(settings.Uid, storage);
            storage.Listen(() => Write(key, storage));
            return storage;
        }

        private void Write(string key, Storage storage)
        {
            // The whole storage is written and saved on every change, so one StackContainer.Put
            // that touches three cells writes three times; empty cells keep their place with a
            // null uid.
            var saved = new Saved { Size = storage.Length };
            foreach (var cell in storage.Cells)
            {
                saved.Cells.Add(new Saved.Entry
                {
                    Uid = cell.IsEmpty() ? null : cell.Thing.Uid.Uid,
                    Quantity = cell.Quantity,
                    Durability = cell.Durability
                });
            }

            _dataService.SetObject(key, saved);
            _dataService.Save();
        }

        [Serializable]
        public class Saved
        {
            public int Size;
            public List<Entry> Cells = new List<Entry>();

            [Serializable]
            public class Entry
            {
                public string Uid;
                public int Quantity;
                public float Durability;
            }
        }
    }
}
