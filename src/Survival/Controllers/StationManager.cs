/*
 * Keeps one station per built section, each with input and output storages from the containers
 * factory, its data entries, its recipes and a manufacture clock. The constructor rebuilds every
 * saved station from the data service, and Select creates a missing one on demand and makes it
 * Current. Save writes each station's uid, construction uid, data and clock back under one key.
 * _stations and _elements share keys because Create fills both, so the lookups by a station's uid
 * in Save and IsInChest find their entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Construct.Model;
using Construct.Model.Description;
using Containers.Controllers;
using Containers.Models;
using Survival.Models;
using Things.Models;

namespace Survival.Controllers
{
    /// <summary>
    /// The stations built on the raft. A station belongs to a built section ("S" + the section's
    /// uid); its storages are kept by the containers factory, its flags and clock here. Select
    /// makes a station the current one, whose panel the backpack window then shows.
    /// </summary>
    public class StationManager
    {
        /// <summary>
        /// The data service key that the saved stations are stored under.
        /// </summary>
        private const string KEY = "Stations";

        private readonly ContainersFactory _factory;
        private readonly Constructions _constructions;
        private readonly IDataService _dataService;
        private readonly Recipe[] _recipes;
        private readonly Dictionary<string, StationInstance> _stations = new Dictionary<string, StationInstance>();
        /// <summary>
        /// The construction uid of each station, keyed by the same station uid as _stations.
        /// </summary>
        private readonly Dictionary<string, string> _elements = new Dictionary<string, string>();

        public StationManager(ContainersFactory factory, Constructions constructions, Recipes recipes, Items items, IDataService dataService)
        {
            _factory = factory;
            _constructions = constructions;
            _dataService = dataService;
            // Resolved once here. Create looks recipes up in this list by uid, and First throws
            // when a construction names a recipe that is not in it.
            _recipes = recipes.All(items);

            if (_dataService.Has(KEY))
            {
                // The saved data and clock replace the defaults that Create sets. Current stays
                // null until Select is called.
                foreach (var saved in _dataService.GetObject<Saved>(KEY).Stations)
                {
                    var station = Create(saved.Uid, _constructions.Find(saved.Element));
                    station.Data = saved.Data;
                    station.Manufacture.Time = saved.Time;
                }
            }
        }

        public StationInstance Current { get; private set; }

        /// <summary>
        /// Makes the station of a built section current, creating it on first use.
        /// </summary>
        public StationInstance Select(Section section)
        {
            // For example, a section with uid "12" gets the station uid "S12", the key that Create
            // stores it under and that Save writes.
            var uid = "S" + section.Uid;
            StationInstance station;
            if (!_stations.TryGetValue(uid, out station))
            {
                station = Create(uid, _constructions.Find(section.Element));
            }

            Current = station;
            return station;
        }

        /// <summary>
        /// Whether a chest holds the thing.
        /// </summary>
        public bool IsInChest(string thing)
        {
            // True only when some station whose construction's StationKind is "Chest" has a
            // non-empty input cell holding the thing. Output storages are not checked.
            return _stations.Values.Any(station =>
                _constructions.Find(_elements[station.Uid]).StationKind == "Chest" &&
                station.StorageInput.Cells.Any(cell => !cell.IsEmpty() && cell.Thing.Uid.Uid == thing));
        }

        public void Save()
        {
            var saved = new Saved();
            foreach (var station in _stations.Values)
            {
                saved.Stations.Add(new Saved.Station
                {
                    Uid = station.Uid,
                    Element = _elements[station.Uid],
                    Data = station.Data,
                    Time = station.Manufacture.Time
                });
            }

            // Only sets the value; this method does not call the data service's Save.
            _dataService.SetObject(KEY, saved);
        }

        private StationInstance Create(string uid, Construction construction)
        {
            var station = new StationInstance
            {
                Uid = uid,
                Name = construction.Uid,
                StorageInput = MakeStorage(uid + ".Input", construction.InputSize),
                StorageOutput = MakeStorage(uid + ".Output", construction.OutputSize),
                Data = construction.Data.Select(key => new StationInstance.Entry { Key = key }).ToArray(),
                Recipes = construction.Recipes.Select(r => _recipes.First(x => x.Uid == r)).ToArray()
            };
            // The construction's first recipe, or null when it lists none.
            station.Manufacture.Recipe = station.Recipes.FirstOrDefault();

            // Dictionary.Add throws on a uid that is already present; Select checks for the uid
            // before it calls Create.
            _stations.Add(uid, station);
            _elements.Add(uid, construction.Uid);
            return station;
        }

        private Storage MakeStorage(string uid, int size)
        {
            // The cast throws InvalidCastException if the factory returns anything but a Storage.
            return (Storage)_factory.Container(new Storage.Settings { Uid = uid, Size = size });
        }

        /// <summary>
        /// The serialized shape stored under KEY.
        /// </summary>
        [Serializable]
        public class Saved
        {
            public List<Station> Stations = new List<Station>();

            [Serializable]
            public class Station
            {
                public string Uid;
                public string Element;
                public StationInstance.Entry[] Data;
                public long Time;
            }
        }
    }
}
