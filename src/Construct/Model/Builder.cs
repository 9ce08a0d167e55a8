using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Construct.Logic;
using Survival.Controllers;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Construct.Model
{
    /// <summary>
    /// The raft: every built section on the grid, with its object in the scene. The sections are
    /// kept in the data service (Save/Load), and a copy of the raft made once the tutorial is done
    /// can be laid again on a new game (SaveTutorial/LoadTutorial).
    /// </summary>
    public class Builder
    {
        private const string KEY = "Builder.Sections";
        private const string TUTORIAL_KEY = "Builder.Tutorial";

        private readonly Constructions _constructions;
        private readonly Coordinates _coordinates;
        private readonly IDataService _dataService;
        private readonly StationManager _stations;
        private readonly List<Section> _sections = new List<Section>();
        private readonly Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();
        private GameObject _root;

        public Builder(Constructions constructions, Coordinates coordinates, IDataService dataService, StationManager stations)
        {
            _constructions = constructions;
            _coordinates = coordinates;
            _dataService = dataService;
            _stations = stations;
        }

        /// <summary>
        /// What is built, in building order (a station is opened through its section).
        /// </summary>
        public IReadOnlyList<Section> Sections => _sections;

        /// <summary>
        /// Builds section unless its spot is already taken by the same placement.
        /// </summary>
        public void Create(Section section, Construction construction)
        {
            if (IsBuilt(section.X, section.Y, section.Z, section.Orientation))
            {
                return;
            }

            _sections.Add(section);
            Spawn(section, construction);
        }

        /// <summary>
        /// Builds construction at a snapped position; false when the spot is taken.
        /// </summary>
        public bool Create(Construction construction, Air.Air placement, Vector3 position, Quaternion rotation)
        {
            var location = _coordinates.ToGrid(position);
            if (IsBuilt(location.X, location.Y, location.Z, placement))
            {
                return false;
            }

            var section = construction.GetSection(location, (int)rotation.eulerAngles.y);
            section.Uid = Guid.NewGuid().ToString();
            section.Position = position;
            section.Orientation = placement;
            Create(section, construction);
            return true;
        }

        /// <summary>
        /// Replaces what is built by the saved raft.
        /// </summary>
        public void Load()
        {
            foreach (var built in _objects.Values)
            {
                if (built != null)
                {
                    Object.Destroy(built);
                }
            }

            _objects.Clear();
            _sections.Clear();

            foreach (var section in Read(KEY))
            {
                var construction = _constructions.Find(section.Element);
                if (construction != null)
                {
                    Create(section, construction);
                }
            }
        }

        public void Save()
        {
            _dataService.SetObject(KEY, new Saved { Sections = _sections.ToList() });
            _stations.Save();
            _dataService.Save();
        }

        public void SaveTutorial()
        {
            _dataService.SetObject(TUTORIAL_KEY, new Saved { Sections = _sections.ToList() });
            _dataService.Save();
        }

        /// <summary>
        /// Adds the raft kept by SaveTutorial to what is built.
        /// </summary>
        public void LoadTutorial()
        {
            foreach (var section in Read(TUTORIAL_KEY))
            {
                var construction = _constructions.Find(section.Element);
                if (construction != null)
                {
                    Create(section, construction);
                }
            }
        }

        /// <summary>
        /// The position of a section placed as airs[0] on which none of the other placements is
        /// built, or zero when there is none.
        /// </summary>
        public Vector3 GetFreeSectionAir(params Air.Air[] airs)
        {
            foreach (var section in _sections)
            {
                if (section.Orientation != airs[0]) continue;
                var taken = false;
                for (var i = 1; i < airs.Length; i++)
                {
                    taken |= IsBuilt(section.X, section.Y, section.Z, airs[i]);
                }

                if (!taken)
                {
                    return section.Position;
                }
            }

            return Vector3.zero;
        }

        public float GetRaftLengthByCoordX()
        {
            return _sections.Count == 0 ? 0 : _sections.Max(x => Mathf.Abs(x.Position.x));
        }

        public float GetRaftLengthByCoordZ()
        {
            return _sections.Count == 0 ? 0 : _sections.Max(x => Mathf.Abs(x.Position.z));
        }

        /// <summary>
        /// The object of the section with this uid, or null.
        /// </summary>
        public GameObject Find(string uid)
        {
            GameObject built;
            return _objects.TryGetValue(uid, out built) ? built : null;
        }

        /// <summary>
        /// Whether section would stand: a floor next to a floor on its level; an upper floor on a
        /// wall below one of its edges; a piece on a floor on that floor; a wall beside a floor or
        /// on a wall below.
        /// </summary>
        public bool HasSupport(Section section, SectionType type)
        {
            int x = section.X, y = section.Y, z = section.Z;
            var ground = Air.Air.Ground;
            var wall = Air.Air.Wall;
            switch (type)
            {
                case SectionType.Center:
                    return IsBuilt(x, y, z, ground);
                case SectionType.Wall:
                    return IsBuilt(x + 1, y, z, ground) || IsBuilt(x - 1, y, z, ground) ||
                           IsBuilt(x, y + 1, z, ground) || IsBuilt(x, y - 1, z, ground) ||
                           IsBuilt(x, y, z - 1, wall);
                case SectionType.AirGround:
                    return IsBuilt(x + 1, y, z - 1, wall) || IsBuilt(x - 1, y, z - 1, wall) ||
                           IsBuilt(x, y + 1, z - 1, wall) || IsBuilt(x, y - 1, z - 1, wall);
                default:
                    return IsBuilt(x + 2, y, z, ground) || IsBuilt(x - 2, y, z, ground) ||
                           IsBuilt(x, y + 2, z, ground) || IsBuilt(x, y - 2, z, ground);
            }
        }

        public bool IsItemInChest(string uid)
        {
            return _stations.IsInChest(uid);
        }

        public bool IsItemAlreadyBuilded(string uid)
        {
            return _sections.Any(x => x.Element == uid);
        }

        public bool IsBuilt(int x, int y, int z, Air.Air placement)
        {
            return _sections.Any(s => s.X == x && s.Y == y && s.Z == z && s.Orientation == placement);
        }

        private List<Section> Read(string key)
        {
            var saved = _dataService.Has(key) ? _dataService.GetObject<Saved>(key) : null;
            return saved != null && saved.Sections != null ? saved.Sections : new List<Section>();
        }

        private void Spawn(Section section, Construction construction)
        {
            if (_root == null)
            {
                _root = new GameObject("Raft");
            }

            var built = Object.Instantiate(construction.Prefab, _root.transform, false);
            built.name = construction.Uid;
            built.transform.position = section.Position;
            built.transform.rotation = Quaternion.Euler(0, section.Rotation, 0);
            built.SetActive(true);
            _objects[section.Uid] = built;
        }

        [Serializable]
        public class Saved
        {
            public List<Section> Sections = new List<Section>();
        }
    }
}
