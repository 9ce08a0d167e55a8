using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Survival.Controllers
{
    /// <summary>
    /// Reuses pickup objects: an inactive object of the same uid is taken before a new one is made,
    /// and no more than the spawner's MaxSpawnObjects are out at once.
    /// </summary>
    public class PoolManager
    {
        private readonly PickableSpawner.Settings _settings;
        private readonly List<GameObject> _objects = new List<GameObject>();
        private Action<GameObject> _onInstantiate;

        public PoolManager(PickableSpawner.Settings settings)
        {
            _settings = settings;
        }

        public PickableSpawner Spawner { get; set; }

        /// <summary>
        /// onInstantiate runs once for every newly made object.
        /// </summary>
        public void Listen(Action<GameObject> onInstantiate)
        {
            _onInstantiate = onInstantiate;
        }

        public void Unlisten()
        {
            _onInstantiate = null;
        }

        /// <summary>
        /// An active object for uid, or null when the pool is full.
        /// </summary>
        public GameObject Get(string uid, bool forMining)
        {
            _objects.RemoveAll(x => x == null);
            if (_objects.Count(x => x.activeSelf) >= _settings.MaxSpawnObjects)
            {
                return null;
            }

            var instance = _objects.FirstOrDefault(x => !x.activeSelf && x.name == uid);
            if (instance == null)
            {
                instance = new GameObject(uid);
                _objects.Add(instance);
                if (_onInstantiate != null)
                {
                    _onInstantiate(instance);
                }
            }

            instance.SetActive(true);
            return instance;
        }
    }
}
