using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Acme.Utils;
using Installers;
using Markers.Models;
using Markers.Signals;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Islands
{
    /// <summary>
    /// Keeps the islands of the sea, one for each kind in IslandPrefabs, each with its
    /// IslandManager and a marker that opens its swim pop-up. An island emptied by a visit is grown
    /// anew by Regenerate and waits out a cooldown game timer before it can be swum to again; the
    /// end of that timer (or its skip by video) makes it available. The islands are kept in the
    /// data service.
    /// </summary>
    public class IslandsGenerator : IInitializable, IDisposable
    {
        private const string SaveKey = "Islands.Data";

        [Serializable]
        private class SavedIslands
        {
            public List<IslandModel> Islands = new List<IslandModel>();
        }

        private readonly DiContainer _container;
        private readonly IslandPrefabs _prefabs;
        private readonly global::Survival.Models.DropContainers _dropContainers;
        private readonly IDataService _dataService;
        private readonly GameTimer _gameTimer;
        private readonly EndGameTimer _endGameTimer;
        private readonly ListenMarker _listenMarker;
        private readonly UnlistenMarker _unlistenMarker;
        private readonly List<IslandManager> _islandManagers = new List<IslandManager>();
        private readonly List<Marker> _markers = new List<Marker>();

        public IslandsGenerator(DiContainer container, IslandPrefabs prefabs, global::Survival.Models.DropContainers dropContainers,
            IDataService dataService, GameTimer gameTimer, EndGameTimer endGameTimer,
            ListenMarker listenMarker, UnlistenMarker unlistenMarker)
        {
            _container = container;
            _prefabs = prefabs;
            _dropContainers = dropContainers;
            _dataService = dataService;
            _gameTimer = gameTimer;
            _endGameTimer = endGameTimer;
            _listenMarker = listenMarker;
            _unlistenMarker = unlistenMarker;
        }

        public List<IslandManager> IslandManagers => _islandManagers;

        public void Initialize()
        {
            var saved = _dataService.GetObject<SavedIslands>(SaveKey);
            if (saved != null && saved.Islands.Count > 0)
            {
                foreach (var model in saved.Islands)
                {
                    AddIsland(model);
                }
            }
            else
            {
                for (int i = 0; i < _prefabs.Islands.Count; i++)
                {
                    AddIsland(Generate(i + 1, _prefabs.Islands[i]));
                }
                Save();
            }

            _endGameTimer.Listen(OnEndGameTimer);
            ShowMarkers(true);
        }

        public void Dispose()
        {
            _endGameTimer.Unlisten(OnEndGameTimer);
            ShowMarkers(false);
        }

        /// <summary>
        /// Shows a marker over each island, or removes them all.
        /// </summary>
        public void ShowMarkers(bool show)
        {
            foreach (var marker in _markers)
            {
                _unlistenMarker.Fire(marker);
            }
            _markers.Clear();

            if (!show)
                return;

            foreach (var island in _islandManagers)
            {
                var manager = island;
                var model = manager.GetModel();
                var marker = new Marker("Island." + model.id, _prefabs.GetPicture(model.IslandType), model.Position,
                    5, Color.white, Color.white, false, true, true, manager.Open);
                _markers.Add(marker);
                _listenMarker.Fire(marker);
            }
        }

        public void Save()
        {
            var saved = new SavedIslands();
            foreach (var manager in _islandManagers)
            {
                saved.Islands.Add(manager.GetModel());
            }
            _dataService.SetObject(SaveKey, saved);
            _dataService.Save();
        }

        /// <summary>
        /// Each island whose containers are all gone grows anew, as a kind picked at random, under
        /// a cooldown timer.
        /// </summary>
        public void Regenerate()
        {
            foreach (var manager in _islandManagers)
            {
                var model = manager.GetModel();
                if (model.Containers.Count > 0)
                    continue;

                var fresh = Generate(model.id, _prefabs.Islands[UnityEngine.Random.Range(0, _prefabs.Islands.Count)]);
                fresh.TimerId = _gameTimer.Start(_prefabs.Cooldown, false);
                fresh.Available = false;
                manager.SetModel(fresh);
            }
            Save();
        }

        private void AddIsland(IslandModel model)
        {
            _islandManagers.Add(_container.Instantiate<IslandManager>(new object[] { model, this }));
        }

        private IslandModel Generate(int id, IslandPrefabs.Island island)
        {
            var model = new IslandModel
            {
                id = id,
                IslandType = island.Type,
                Description = island.Description,
                Position = island.Position,
                SwimTime = island.SwimTime,
                Enemies = island.Enemies
            };
            for (int i = 0; i < island.Containers.Count; i++)
            {
                var uid = island.Containers[i];
                var container = _dropContainers.Get(uid);
                var angle = i * Mathf.PI * 2f / island.Containers.Count;
                model.Containers.Add(new DropContainersForIsland
                {
                    Container = container,
                    Type = uid == "DublonStatic"
                        ? DropContainerManager.Container.ContainerType.Dublon
                        : container.ClosedContainer.Items.Count > 0
                            ? DropContainerManager.Container.ContainerType.StorageClose
                            : DropContainerManager.Container.ContainerType.StorageOpen,
                    Offset = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * 3f
                });
            }
            return model;
        }

        /// <summary>
        /// The end of an island's cooldown, or its skip, makes the island available.
        /// </summary>
        private void OnEndGameTimer(int timerId)
        {
            foreach (var manager in _islandManagers)
            {
                var model = manager.GetModel();
                if (model.TimerId == 0 || model.TimerId != timerId)
                    continue;

                // The timer is not stopped here: GameTimer fires this while it removes the timer
                // itself, and a timer skipped by video simply runs out unheard later.
                model.TimerId = 0;
                model.Available = true;
                Save();
            }
        }
    }
}
