/*
 * Moves spawned floating items toward negative z every frame and retires them once they drift past
 * a distance limit or go inactive. The pickable spawner reports each spawned object through
 * OnSpawn, which attaches or reuses a FloatingItemComponent and widens the limit by the raft's z
 * length. The pause signal stops Tick and passes the pause flag to every tracked item. Items to
 * drop are gathered in a side list during the loop and removed afterwards, because the main list
 * cannot change inside its own foreach.
 */
using System;
using System.Collections.Generic;
using Construct.Model;
using DG.Tweening;
using Installers;
using Spreadsheets.Stepables;
using Survival.Components;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    public class FloatingItemsManager : ITickable
    {
        private readonly List<FloatingItemComponent> _items = new List<FloatingItemComponent>();
        private readonly List<FloatingItemComponent> _remove = new List<FloatingItemComponent>();

        private readonly Settings _settings;
        private readonly PickableSpawner _spawner;
        private readonly Pause _onPause;
        private readonly Builder _builder;


        private bool _isPause;
        /// <summary>
        /// Items are dropped once their z falls below minus this value. It starts at
        /// Settings.Distance and becomes Distance plus the raft z length on each spawn, e.g. 80 +
        /// 12 = 92.
        /// </summary>
        private float _distance;

        public FloatingItemsManager(Settings settings, PickableSpawner spawner, Pause onPause, Builder builder)
        {
            _settings = settings;
            _spawner = spawner;
            _onPause = onPause;
            _builder = builder;

            _spawner.Listen(OnSpawn);
            _onPause.Listen(OnPause);

            _distance = _settings.Distance;
        }

        private void OnPause(bool onPause)
        {
            _isPause = onPause;

            foreach (var floatingItemComponent in _items)
            {
                floatingItemComponent.DoPause(onPause);
            }
        }

        private void OnSpawn(GameObject instance)
        {
            var component = instance.GetComponent<FloatingItemComponent>() ?? instance.AddComponent<FloatingItemComponent>();
            _items.Add(component);
            component.Init();
            component.IsFloating = true;

            _distance = _settings.Distance + _builder.GetRaftLengthByCoordZ();
        }

        public bool IsPaused => true;

        public void Tick()
        {
            if (_isPause)
            {
                return;
            }

            // Speed is a vector, so shift is a per-frame displacement; the default (0,0,1) moves
            // items one unit per second toward negative z.
            var shift = _settings.Speed * Time.deltaTime;

            foreach (var item in _items)
            {
                // Destroyed Unity objects compare equal to null, so they are queued for removal
                // without touching their transform.
                if (item == null)
                {
                 _remove.Add(item);
                 continue;
                }

                var position = item.Position;
                if (position.z < -_distance || !item.IsActive)
                {
                    _remove.Add(item);
                    continue;
                }

                if (!item.IsFloating)
                {
                    continue;
                }

                item.Position = position - shift;

                // The depth test uses the position from before this frame's shift. Deep items
                // tween down to -0.65 local y and others back to 0, each over 5.5 seconds, and a
                // new tween is started on every tick.
                if (IsDeep(position))
                {
                    item.transform.DOLocalMoveY(-0.65f, 5.5f);
                }
                else
                {
                    item.transform.DOLocalMoveY(0f, 5.5f);
                }
            }

            foreach (var component in _remove)
            {
                _items.Remove(component);
                if (component!=null)
                {
                component.gameObject.SetActive(false);
                }
            }

            _remove.Clear();
        }

        private bool IsDeep(Vector3 position)
        {
            // Looks for any Foundation-layer collider within 1.5 units of a point 35 units ahead
            // in z.
            LayerMask mask = LayerMask.GetMask("Foundation");
            var colliders = Physics.OverlapSphere(position + new Vector3(0, 0, 35), 1.5f, mask);
            return colliders.Length > 0;
        }


        [Serializable]
        public class Settings
        {
            public Vector3 Speed = new Vector3(0, 0, 1);
            public float Distance = 80;
        }
    }
}
