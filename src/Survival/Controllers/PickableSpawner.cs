/*
 * Spawns pickable items from a pool at timed intervals around the raft, and now and then a special
 * Dublon item. When the next spawn time has passed, LateStep makes one mining spawn and one
 * regular spawn, and each instantiation attempt reschedules the time from the Min..Max range.
 * Listen registers a single spawn callback, such as the floating items manager's, plus pool,
 * test-spawn and special-item handlers; Unlisten removes them. The pause signal saves the
 * remaining delay and restores it on resume, so time spent paused does not count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Construct.Model;
using Installers;
using Spreadsheets.Stepables;
using Survival.Components;
using Survival.Models;
using Survival.Signals;
using Survival.Views.UIView;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;
using Statistics;

namespace Survival.Controllers
{
    public class PickableSpawner : ILateStepable
    {
        [Serializable]
        public class Settings
        {
            public AnimationCurve Curve = AnimationCurve.EaseInOut(0,0,1,1);
            public AnimationCurve SpecialCurve = AnimationCurve.EaseInOut(0,0,1,1);
            public float Width = 100;
            public int MaxSpawnObjects = 25;

            [Header("Spawn time")] 
            public float Min = 4f;
            public float Max = 10f;

            /// <summary>
            /// Returns an absolute game time: at time 50, with Min 4 and Max 10, the next spawn
            /// falls between 54 and 60.
            /// </summary>
            public float Next()
            {
                return Time.time + Random.Range(Min, Max);
            }
        }

        private float _next;
        /// <summary>
        /// Only one spawn callback is kept; a later Listen replaces the earlier one.
        /// </summary>
        private Action<GameObject> _onSpawn;

        private readonly Settings _settings;
        private readonly PoolManager _pool;
        private readonly ItemGenerator _generator;
        private readonly Pause _onPause;
        private readonly UIHudControlsPanel _controlsPanel;
        private readonly TestSpawnPickable _spawnPickable;
        private readonly AddSpecialItem _addSpecial;
        private readonly RemoveSpecialItem _removeSpecial;
        private readonly StatisticsManager _statisticsManager;
        private readonly Builder _builder;
        private readonly DiContainer _di;
        
        private float _timeDifference;
        private bool _isPause;
        /// <summary>
        /// Tracks specials that are in the world waiting to be picked up, as opposed to specials
        /// the player holds (_specialItems). Either one blocks a new Dublon spawn.
        /// </summary>
        private List<string> _spawnedSpecialItems = new List<string>();
        private List<string> _specialItems = new List<string>();
        /// <summary>
        /// Game time after which each special may spawn; the Dublon first becomes eligible after
        /// 180 seconds.
        /// </summary>
        private Dictionary<string, float> _specialSpawnTime = new Dictionary<string, float>();

        public PickableSpawner(Settings settings, ItemGenerator generator, PoolManager pool, Pause onPause,
            UIHudControlsPanel controlsPanel, TestSpawnPickable spawnPickable, AddSpecialItem getSpecial,
            RemoveSpecialItem useSpecial, DiContainer di, StatisticsManager statisticsManager, Builder builder)
        {
            _onPause = onPause;
            _controlsPanel = controlsPanel;
            _spawnPickable = spawnPickable;
            _addSpecial = getSpecial;
            _removeSpecial = useSpecial;
            _statisticsManager = statisticsManager;
            _builder = builder;
            _settings = settings;

            _generator = generator;

            _pool = pool;
            _pool.Spawner = this;
            _di = di;
            _next = _settings.Next();

            _generator.Initialize();
            // On pause the remaining delay is saved: if the next spawn is at 60 and the pause
            // comes at 55, 5 is kept. On resume, the next spawn becomes now plus 5.
            _onPause.Listen(paused =>
            {
                if (paused)
                {
                    _isPause = paused;
                    _timeDifference = _next - Time.time;
                }
                else 
                {
                    _isPause = paused;
                    _next = _timeDifference + Time.time;
                }
            });

            _specialSpawnTime.Add("Dublon", 180f);
        }

        public string[] SpecialItems => _specialItems.ToArray();

        public void Listen(Action<GameObject> onSpawn)
        {
            _onSpawn = onSpawn;
            _spawnPickable.Listen(OnTestSpawn);
            _pool.Listen(OnInstantiate);
            _addSpecial.Listen(OnGetSpecial);
            _removeSpecial.Listen(OnUseSpecial);
        }

        private void OnUseSpecial(string uid)
        {
            _specialItems.Remove(uid);
        }

        private void OnGetSpecial(string uid)
        {
            if (!_specialItems.Contains(uid))
            {
                _specialItems.Add(uid);
            }
        }

        private void OnTestSpawn(string uid)
        {
            InstantiateItem(_generator.Get(uid), true);
        }

        public void Unlisten()
        {
            _onSpawn = null;
            _pool.Unlisten();
            _spawnPickable.Unlisten(OnTestSpawn);
            _addSpecial.Unlisten(OnGetSpecial);
            _removeSpecial.Unlisten(OnUseSpecial);
        }

        /// <summary>
        /// Every object the pool creates gets a PickableComponent, which InstantiateItem reads
        /// later.
        /// </summary>
        private void OnInstantiate(GameObject gameObject)
        {
            gameObject.AddComponent<PickableComponent>();
        }

        public bool IsPaused => false;

        public void LateStep()
        {
            if (_isPause)
            {
                return;
            }

            // Both spawns share the same due time, and the second one still runs after the first
            // has reset it.
            if (_next < Time.time)
            {
                // Дополнительный спавн
                SpawnItem(true);

                // Обычный спавн
                SpawnItem(false);
            }
        }

        private void SpawnItem(bool forMining)
        {
            IPickable item;
            // исключаем важные предметы при спавне
            do
            {
                item = _generator.Get();
                if (item == null)
                {
                    return;
                }
            } while (item.Special);
            
            if (!InstantiateItem(item, forMining))
            {
                return;
            }
            
            CheckSpecialEvent();
        }
        public void SpawnEditor()
        {
            SpawnItem(false);
        }

        private bool InstantiateItem(IPickable item, bool forMining, Action desctroyed = null)
        {
            var instance = _pool.Get(item.Uid, forMining);
            
            // An empty pool still pushes the schedule forward, so a failure is not retried on
            // every frame.
            if (instance == null)
            {
                _next = _settings.Next();
                return false;
            }

            var transform = instance.transform;
            var component = instance.GetComponent<PickableComponent>();
            
            _di.Inject(component);
            
            component.Uid = item.Uid;

            if (desctroyed != null)
            {
                component.OnDestroy += desctroyed;
            }
            
            component.Enable(); 
            // The spawn callback runs before positioning, so listeners receive the object before
            // its new position is set.
            if (_onSpawn != null)
            {
                _onSpawn(instance);
            }

            if (!item.Special)
            {
                // A curve sample in -0.5..0.5 is scaled by Width, e.g. 0.2 * 100 = 20, and
                // GetNewPosition then turns it into a side offset.
                transform.localPosition = new Vector3(GetPosition() * _settings.Width, 0, 0);
            }
            else
            {
                component.Special = true;
                transform.localPosition = new Vector3(GetSpecialPosition() * _settings.Width, 0, 0);
            }

            transform.localPosition = GetNewPosition(transform.localPosition, forMining);
            transform.rotation = Quaternion.identity;
                    
            _next = _settings.Next();
            return true;
        }

        /// <summary>
        /// Puts the item on a random side of the raft. With a raft x length of 5 the edge is 6
        /// (capped at 30), so x = ±(6 + |20|) = ±26. Non-mining items go out a further Width plus
        /// up to another Width on the same side. The raft z length plus 1 is then added to z.
        /// </summary>
        private Vector3 GetNewPosition(Vector3 pos, bool forMining)
        {
            float horizontalEdge = _builder.GetRaftLengthByCoordX() + 1;
            int randomVariable = UnityEngine.Random.Range(0,2);
            if (randomVariable == 0)
            {
                randomVariable = -1;
            }

            if (horizontalEdge > 30)
            {
                horizontalEdge = 30;
            }
            pos = new Vector3(randomVariable * (horizontalEdge + System.Math.Abs(pos.x)), pos.y, pos.z);
            if (!forMining)
            {
                pos += new Vector3(randomVariable * (_settings.Width + Random.Range(0,_settings.Width)), 0, 0);
            }
            pos += new Vector3(0, 0, _builder.GetRaftLengthByCoordZ() + 1);
            return pos;
        }

        private void CheckSpecialEvent()
        {
            var itemName = "Dublon";
        
            if (_spawnedSpecialItems.Contains(itemName) || _specialItems.Contains(itemName))
            {
                return;
            }
        
            // Looks up the fixed Dublon key. A successful spawn moves its time 180 seconds ahead
            // and marks the Dublon as in the world, and the destroy handler clears that mark so a
            // new one can follow.
            var time = _specialSpawnTime[itemName];
            // таймер
            if (Time.time > time)
            {
                // спавним дублон
                var ret = InstantiateItem(_generator.Get(itemName),true, () =>
                {
                    _spawnedSpecialItems.Remove(itemName);
                });

                if (ret)
                {
                    _specialSpawnTime[itemName] = Time.time + 180;
                    _spawnedSpecialItems.Add(itemName);
                }
            }
        }

        /// <summary>
        /// Rejection sampling: a uniform candidate is kept with a probability equal to the curve
        /// value at that point. After 10 misses, a plain uniform value is used.
        /// </summary>
        private float GetPosition()
        {
            for (var i = 0; i < 10; i++)
            {
                var position = UnityEngine.Random.Range(-0.5f, 0.5f);
                if (UnityEngine.Random.value < _settings.Curve.Evaluate(position))
                {
                    return position;
                }
            }
            
            return Random.Range(-0.5f, 0.5f);
        }

        private float GetSpecialPosition()
        {
            // Candidates come from the narrower -0.1..0.1 range, weighted by SpecialCurve, while
            // the fallback after 10 misses uses the full -0.5..0.5 range.
            for (var i = 0; i < 10; i++)
            {
                var position = Random.Range(-0.1f, 0.1f);
                if (Random.value < _settings.SpecialCurve.Evaluate(position))
                {
                    return position;
                }
            }
            return Random.Range(-0.5f, 0.5f);
        }
    }
}
