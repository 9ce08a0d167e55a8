/*
 * Persists and restores the player's survival session: health, hunger and thirst, position, raft,
 * world time and inventory. Load picks one of three paths: a fresh game through Create, a living
 * save through Loading, or a death handled by Respawn or the GameOver scene. Save copies live
 * state into the player record and asks the player, shark, builder and statistics managers to
 * store theirs. It runs from Tick every 15 real seconds, on quit, on level unload, when the
 * tutorial finishes and at the end of new-game and respawn setup. Until Load or Create supplies a
 * record, Save does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Construct;
using Construct.Model;
using Construct.Air;
using Containers.Controllers;
using InteractableTutorial;
using LoadLevelManager.Signals;
using LoadLevelManager;
using Observer;
using Other;
using Quests;
using Save.Models;
using Things.Models;
using DG.Tweening;
using JetBrains.Annotations;
using Statistics;
using Statistics.Signals;
using Survival.Ai.Shark;
using Survival.MapEvents;
using Survival.Models;
using Survival.Signals;
using Survival.Views;
using Survival.Windows;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Object = UnityEngine.Object;

namespace Survival.Controllers
{
    [UsedImplicitly]
    public class SaveGameManager : ITickable
    {
        private readonly ContainersFactory _containers;
        private readonly Builder _builder;
        private readonly IDataService _dataService;
        private readonly Constructions _constructions;
        /// <summary>
        /// Real time of the last save, set at construction so the first timed save comes 15 seconds
        /// later.
        /// </summary>
        private double _previous;
        private readonly StartIngridients _startIngredients;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly StatisticsInc _statisticsInc;
        private readonly StatisticsManager _statisticsManager;
        private readonly QuestManager _questManager;
        private readonly TutorialManager _tutorial;
        private readonly InteractableTutorialManager _interactable;
        private readonly TutorialStepDone _tutorialStepDone;
        private readonly TutorialDone _tutorialDone;
        private readonly LevelManager _levelManager;
        private readonly ObserverManager _observerManager;
        private readonly WorldTimeManager _worldTimeManager;
        private readonly PlayerManager _playerManager;
        private readonly UnloadLevel _unLoadLevel;
        private readonly MapEventsManager _eventsManager;
        private readonly SharkManager _sharkManager;
        private readonly Things.Models.Items _items;
        /// <summary>
        /// Null until Load or Create assigns it, and Save returns at once while it is null.
        /// </summary>
        private PlayerJson _playerJson;
        /// <summary>
        /// Kept in a field so TutorialOnDone can unlisten the exact delegate that BuildBarrier
        /// registered.
        /// </summary>
        private Action _stepDone;
        private Observer.Interfaces.IObserver<float> _worldTime;
        private Observer.Interfaces.IObserver<float> _totalPlayerTime;
        /// <summary>
        /// Backpack container, assigned only by LoadSavedItems, which must run before
        /// LoadTutorialItems uses it.
        /// </summary>
        private CellContainer _inventory;

        private readonly Status _health;
        private readonly Status _hunger;
        private readonly Status _thirst;


        public SaveGameManager(ContainersFactory containers,
            Builder builder,
            IDataService dataService,
            Constructions constructions,
            List<Status> stats,
            StartIngridients startIngredients,
            StatisticsAdd statisticsAdd,
            StatisticsInc statisticsInc,
            StatisticsManager statisticsManager,
            QuestManager questManager,
            TutorialManager tutorial,
            InteractableTutorialManager interactable,
            TutorialStepDone tutorialStepDone,
            LevelManager levelManager,
            ObserverManager observerManager,
            WorldTimeManager worldTimeManager,
            PlayerManager playerManager,
            UnloadLevel unLoadLevel,
            MapEventsManager eventsManager,
            SharkManager sharkManager,
            TutorialDone tutorialDone,
            Things.Models.Items items
            
            )
        {
            _containers = containers;
            _builder = builder;
            _dataService = dataService;
            _constructions = constructions;
            _startIngredients = startIngredients;
            _previous = Time.realtimeSinceStartup;
            _statisticsAdd = statisticsAdd;
            _statisticsInc = statisticsInc;
            _statisticsManager = statisticsManager;
            _questManager = questManager;
            _tutorial = tutorial;
            _interactable = interactable;
            _tutorialStepDone = tutorialStepDone;
            _levelManager = levelManager;
            _observerManager = observerManager;
            _worldTimeManager = worldTimeManager;
            _playerManager = playerManager;
            _unLoadLevel = unLoadLevel;
            _eventsManager = eventsManager;
            _sharkManager = sharkManager;
            _items = items;
            _tutorialDone = tutorialDone;

            // Subscribing to the static quit event means a quit saves even without a level unload.
            Installers.SurvivalInstaller.OnQuit += SurvivalInstallerOnOnQuit;

            _worldTime = _observerManager.GetObserver<float>("WorldTime");
            _totalPlayerTime = _observerManager.GetObserver<float>("TotalPlayerTime");
            // On level unload, Dispose saves once and then drops this listener.
            _unLoadLevel.Listen(Dispose);

            // First throws if the stats list lacks any of the three uids, so construction fails
            // instead of running without a stat.
            _health = stats.First(x => x.Uid == "Health");
            _hunger = stats.First(x => x.Uid == "Hunger");
            _thirst = stats.First(x => x.Uid == "Thirst");

        }

        private void Dispose()
        {
            Save();
            _unLoadLevel.Unlisten(Dispose);
        }

        private void SurvivalInstallerOnOnQuit()
        {
            Save();
        }

        private void TutorialOnDone()
        {
            Save();
            _tutorialDone.Unlisten(_stepDone);
        }

        public PlayerJson GetPlayer()
        {
            return _playerJson;
        }
        public void Save()
        {
            Debug.Log("Save");

            if (_playerJson == null)
            {
                return;
            }

            // Position and raft are saved only in the Game scene, and elsewhere only stats, time
            // and the other managers are stored.
            if (SceneManager.GetActiveScene().name == "Game")
            {
                var movement = Object.FindObjectOfType<Movement>();

                // Without a Movement object the whole save is skipped, stats included.
                if (movement == null)
                {
                    return;
                }

                // Far from the origin, for example 80 units out, the player is stored one unit
                // above a free ground section of the raft instead of at the actual spot.
                if (movement.transform.position.magnitude > 50)
                {
                    _playerJson.Position = _builder.GetFreeSectionAir(Air.Ground, Air.Center) + Vector3.up;
                }
                else
                {
                    _playerJson.Position = movement.transform.position;
                }

                _builder.Save();

                if (_tutorial.GetJson().IsTutorialDone)
                {
                    _builder.SaveTutorial();
                }
            }

            _playerJson.Health = _health.Value;
            _playerJson.Hunger = _hunger.Value;
            _playerJson.Thirst = _thirst.Value;
            _playerJson.HealthStep = _health.CurrentAlertStep;
            _playerJson.HungerStep = _hunger.CurrentAlertStep;
            _playerJson.ThirstStep = _thirst.CurrentAlertStep;
            _playerJson.HungerTimer = _hunger.Timer;
            _playerJson.ThirstTimer = _thirst.Timer;
            _playerJson.CurrentWorldTime = _worldTime.Value;
            _playerJson.TotalPlayerTime = _totalPlayerTime.Value;

            _playerManager.Save();
            _sharkManager.Save();
            _statisticsManager.SaveLocal();
            // Records the running app version alongside the save.
            _dataService.SetString("Save.Version", Application.version);
            _previous = Time.realtimeSinceStartup;
        }

        public void Load()
        {
            // The barrier stays in place until the tutorial done signal fires, as set up in
            // BuildBarrier.
            if(!_tutorial.GetJson().IsTutorialDone)
                BuildBarrier();
            
            if (_playerManager.IsNewPlayer)
            {
                // A new player gets a fresh record and raft. If the tutorial is already done, the
                // tutorial raft layout and the spear and fishing rod are added, and everything is
                // then saved at once.
                Create();
                if (_tutorial.GetJson().IsTutorialDone)
                {
                    _builder.LoadTutorial();
                    LoadTutorialItems();
                }
                Save();
            }
            else
            {
                _playerJson = _playerManager.GetPlayerJson();
                if (!_playerJson.IsDie)
                {
                    Loading();
                }
                else
                {
                    // A dead player with RespawnType None goes to GameOver and returns before
                    // world time is set, while any other respawn type revives the player.
                    switch (_playerJson.RespawnType)
                    {
                        case RespawnType.None:
                            _levelManager.LoadScene("GameOver");
                            return;
                        default:
                            Respawn();
                            break;
                    }
                }

                _worldTimeManager.SetTime(_playerJson);
            }
        }

        private void LoadTutorialItems()
        {
            // FindFirstEmpty runs again after the first Put, so the spear and the rod land in
            // different cells.
            _inventory.Put(_inventory.FindFirstEmpty(),_items.Get("WoodenSpear").Uid,1);
            _inventory.Put(_inventory.FindFirstEmpty(),_items.Get("Fishingrod").Uid,1);
        }

        public void Loading()
        {
            _statisticsInc.Fire("player.gameLaunch");

            if (SceneManager.GetActiveScene().name == "Game")
            {
                var movement = Object.FindObjectOfType<Movement>();
                movement.transform.position = _playerJson.Position;
            }

            _health.SetValue(_playerJson.Health);
            _hunger.SetValue(_playerJson.Hunger);
            _thirst.SetValue(_playerJson.Thirst);
            _health.CurrentAlertStep = _playerJson.HealthStep;
            _hunger.CurrentAlertStep = _playerJson.HungerStep;
            _thirst.CurrentAlertStep = _playerJson.ThirstStep;
            // A stored timer of zero or less restarts at a full period, for example a HungerTimer
            // of 0 becomes the hunger Period.
            _hunger.Timer = _playerJson.HungerTimer > 0
                ? _playerJson.HungerTimer
                : _hunger.Period;
            _thirst.Timer = _playerJson.ThirstTimer > 0
                ? _playerJson.ThirstTimer
                : _thirst.Period;

            // Quests, tutorial, raft and interactable tutorial load after the stats; Respawn loads
            // the same four with the raft first.
            _questManager.Load();
            _tutorial.Load();
            _builder.Load();
            _interactable.Load();
        }

        private void Respawn()
        {
            _health.SetValue(_health.Maximum);
            _hunger.SetValue(_hunger.Maximum);
            _thirst.SetValue(_thirst.Maximum);
            _thirst.Timer = _thirst.Period;
            _hunger.Timer = _hunger.Period;
            // Only a Video respawn restores saved items and the tutorial items, while other types
            // keep just the refilled stats and the raft.
            if (_playerJson.RespawnType == RespawnType.Video)
            {
                LoadSavedItems();
                LoadTutorialItems();
            }
            // Clearing both flags and then saving at the end makes the next Load take the living
            // path.
            _playerJson.IsDie = false;
            _playerJson.RespawnType = RespawnType.None;
            _builder.Load();
            _questManager.Load();
            _tutorial.Load();
            _interactable.Load();
            var movement = Object.FindObjectOfType<Movement>();
            // The player reappears one unit above a free raft ground section, not at the stored
            // position.
            movement.transform.position = _builder.GetFreeSectionAir(Air.Ground, Air.Center) + Vector3.up;

            _statisticsInc.Fire("player.gameLaunch");

            Save();
        }

        private void LoadSavedItems()
        {
            var belt = _containers.Cell(new Containers.Models.Storage.Settings
            {
                Uid = "Belt",
                Size = 5
            });

            _inventory = _containers.Cell(new Containers.Models.Storage.Settings
            {
                Uid = "Backpack",
                Size = 20
            });

            // k is the index of the first empty backpack cell, or 0 when every cell holds a thing.
            // Start items then fill consecutive cells from there.
            int k = 0;
            for (int i = 0; i < _inventory.Storage.Cells.Length; i++)
            {
                var cell = _inventory.Storage.Cells[i];

                if (cell.Thing == null)
                {
                    k = i;
                    break;
                }
            }

            foreach (var ingredient in _startIngredients.Backpack)
            {
                _inventory.Put(k++, ingredient.Thing, ingredient.Amount);
            }
            for (int i = 0; i < _startIngredients.Belt.Length; i++)
            {
                var ingredient = _startIngredients.Belt[i];
                // Belt start items go to the cell with the same index, so the third entry lands in
                // cell 2.
                belt.Put(i, ingredient.Thing, ingredient.Amount);
            }

            // The in-memory list is reset, and the stored Player.Data record then supplies the
            // items to restore.
            _playerJson.SavedItems = new List<Ingredient>();

            var playerJson = _dataService.GetObject<PlayerJson>("Player.Data");

            if (playerJson == null)
                return;

            if (playerJson.SavedItems != null)
            {
                // Level is copied only when the stored record has a saved-item list.
                _playerJson.Level = playerJson.Level;
                foreach (var ingredient in playerJson.SavedItems)
                {
                    // Filtered things are dropped instead of restored, and they take no cell.
                    if (UnnecessaryThing(ingredient.Thing.Uid))
                        continue;

                    _inventory.Put(k++, new ThingType(ingredient.Thing.Uid), ingredient.Amount);
                }
            }

            // Dublon is carried over from the stored record.
            _playerJson.Dublon = playerJson != null ? playerJson.Dublon : 0;
        }

        /// <summary>
        /// True only when uid exactly matches one of the fixed ids below.
        /// </summary>
        private bool UnnecessaryThing(string uid)
        {
            var uidList = new string[]
            {
                "PumpkinSeed",
                "Candle",
                "Pumpkin",
                "ChristmasToyStar",
                "ChristmasToyRed",
                "ChristmasToyYellow",
                "ChristmasToyBlue",
                "TreeCone",
                "Garland"
            };
            
            foreach (var s in uidList)
            {
                if (s == uid)
                    return true;
            }

            return false;
        }

        public void Tick()
        {
            // Every 15 real seconds, 15 seconds of play time are recorded and a save runs. The
            // interval restarts here, as Save returns early without a record or a player.
            if (Time.realtimeSinceStartup - _previous > 15)
            {
                _previous = Time.realtimeSinceStartup;
                _statisticsAdd.Fire("player.gameTime", 15);
                Save();
            }
        }

        private void CreateThatchFoundation(Construction foundation, int xPos, int zPos)
        {
            // Each tile advances two grid cells: xPos 2 and zPos 1 give X 19 and Y 17 at world
            // position (2, 0, 1), on layer Z 0 and ground orientation.
            _builder.Create(new Section
            {
                Uid = Guid.NewGuid().ToString(),
                Element = foundation.Uid,
                X = 15 + 2 * xPos,
                Y = 15 + 2 * zPos,
                Z = 0,
                Position = new Vector3(xPos, 0, zPos),
                Orientation = Air.Ground
            }, foundation);
        }
        private void CreateStartingRaft()
        {
            var foundation = _constructions.Find("ThatchFoundation");

            // The builder loads its state before the tiles are added.
            _builder.Load();

            // Builds a three by three patch of tiles whose grid X and Y run from 15 to 19.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    CreateThatchFoundation(foundation, i, j);
                }
            }
        }

        public void Create()
        {
            // Interactable tutorial, map events, local statistics and quests are cleared so
            // nothing from an earlier game carries into the new one.
            _interactable.Clear();
            
            _eventsManager.Clear();
            _statisticsManager.ClearLocal();
            _questManager.Clear();
            _tutorial.Load();
            _playerJson = _playerManager.Create();
            _playerJson.Health = _health.Maximum;
            _playerJson.Hunger = _hunger.Maximum;
            _playerJson.Thirst = _thirst.Maximum;
            _playerJson.HealthStep = 0;
            _playerJson.HungerStep = 0;
            _playerJson.ThirstStep = 0;
            _hunger.Timer = _hunger.Period;
            _thirst.Timer = _thirst.Period;
            // Fills belt and backpack with start items plus any saved items from the stored
            // record, and assigns _inventory.
            LoadSavedItems();
            _worldTimeManager.SetTime(_playerJson);

            CreateStartingRaft();
            
            // A first launch, with no local count and no global entry, grants 100000 Dublon. Half
            // a second later, ignoring time scale, it fires the Look tutorial step.
            if (_statisticsManager.Get("player.gameLaunch") == 0 && _statisticsManager.GetGlobalEntry("player.gameLaunch") == null)
            {
                _playerJson.Dublon = 100000;

                var entry = _statisticsManager.GetGlobalEntry("player.gameLaunch");
                if (entry == null)
                {
                    DOVirtual.DelayedCall(0.5f, () =>
                    {
                        _tutorialStepDone.Fire("Look");
                    },true);
                }
            }

            // The launch is counted after the first-launch check, so that check sees the count
            // from before this launch.
            _statisticsInc.Fire("player.gameLaunch");
        }

        void BuildBarrier()
        {
            var construction = _constructions.Find("ColliderBarrier");
            var barrier = Object.Instantiate(construction.Prefab);
            // When the tutorial finishes, the barrier is destroyed if it still exists.
            // TutorialOnDone then saves and stops listening.
            _stepDone = () =>
                        {
                            if (barrier != null)
                            {
                                Object.Destroy(barrier);
                            }

                            TutorialOnDone(); 
                        };
            _tutorialDone.Listen(_stepDone);
        }
    }
}
