using System.Collections.Generic;
using DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier;
using DefaultNamespace.Survival.Ai.Enemy.ZombieSoldierWalking;
using DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerAI;
using Installers;
using Survival.Components;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Islands
{
    /// <summary>
    /// Puts an island's objects into the world: its loot containers (registered with their rolled
    /// loot and marked) and its zombies. A container that is taken leaves the island's model, so
    /// the model holds what is still there. Destroy clears the objects but keeps the model.
    /// </summary>
    public class SpawingObjectsManagerForIsland
    {
        private readonly DiContainer _container;
        private readonly DropContainerManager _dropContainers;
        private readonly MarkerInstaller _markers;
        private readonly IslandPrefabs _prefabs;
        private readonly List<GameObject> _objects = new List<GameObject>();

        private IslandModel _model;
        private int _generatedContainers;

        public SpawingObjectsManagerForIsland(DiContainer container, DropContainerManager dropContainers,
            MarkerInstaller markers, IslandPrefabs prefabs)
        {
            _container = container;
            _dropContainers = dropContainers;
            _markers = markers;
            _prefabs = prefabs;
        }

        /// <summary>
        /// The island last spawned, or null before any.
        /// </summary>
        public IslandModel GetModel()
        {
            return _model;
        }

        /// <summary>
        /// The loot containers still on the island.
        /// </summary>
        public int GetSeeObjects()
        {
            return _model.Containers.Count;
        }

        public int GetGeneratedCountContainers()
        {
            return _generatedContainers;
        }

        public void Spawn(IslandModel model)
        {
            Destroy();
            _model = model;
            _generatedContainers = model.Containers.Count;

            // The island's ground: its top is at sea level, so the player and zombies stand on it.
            var ground = new GameObject("Island." + model.IslandType);
            ground.transform.position = model.Position + Vector3.down * 0.5f;
            ground.AddComponent<BoxCollider>().size = new Vector3(30f, 1f, 30f);
            _objects.Add(ground);

            var drops = new List<DropContainerComponent>();
            foreach (var entry in model.Containers.ToArray())
            {
                var drop = CreateContainer(entry, model.Position);
                drops.Add(drop);
            }
            _markers.CreateMarkers(drops, false);

            for (int i = 0; i < model.Enemies; i++)
            {
                var angle = i * Mathf.PI * 2f / Mathf.Max(1, model.Enemies);
                CreateZombie(model.Position + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * 6f);
            }
            if (model.Enemies > 0)
            {
                CreateSwimmer(model.Position + new Vector3(0f, 0f, -20f));
            }
        }

        public void Destroy()
        {
            foreach (var obj in _objects)
            {
                if (obj != null)
                {
                    Object.Destroy(obj);
                }
            }
            _objects.Clear();
        }

        private DropContainerComponent CreateContainer(DropContainersForIsland entry, Vector3 centre)
        {
            var go = new GameObject("DropContainer." + entry.Container.Uid);
            go.transform.position = centre + entry.Offset;
            go.layer = LayerMask.NameToLayer("DropContainer");
            var collider = go.AddComponent<BoxCollider>();
            collider.isTrigger = true;
            var drop = go.AddComponent<DropContainerComponent>();
            drop.Uid = entry.Container.Uid;
            drop.Type = entry.Type;
            _dropContainers.CreateContainer(drop);
            drop.OnDestroy += () => _model?.Containers.Remove(entry);
            _objects.Add(go);
            return drop;
        }

        /// <summary>
        /// A walking soldier zombie: a body that walks and blocks, its move, attack and damageable
        /// parts, vision zones that see 10 m around, and a loot container that stays off until it
        /// dies.
        /// </summary>
        private void CreateZombie(Vector3 position)
        {
            var go = new GameObject(_prefabs.Enemy.Uid);
            go.transform.position = position;
            go.layer = LayerMask.NameToLayer("Enemy");
            go.AddComponent<CharacterController>();
            go.AddComponent<CapsuleCollider>();
            var drop = go.AddComponent<DropContainerComponent>();
            drop.enabled = false;
            go.AddComponent<ZombieSoldierWalkingMove>();
            go.AddComponent<SoldierAttack>();
            go.AddComponent<SoldierDamagable>();
            var manager = go.AddComponent<ManagerZombieSoldierWalking>();
            manager.SetModel(_prefabs.Enemy);
            foreach (var vision in go.GetComponentsInChildren<ZombieVision>(true))
            {
                var sight = vision.gameObject.AddComponent<SphereCollider>();
                sight.isTrigger = true;
                sight.radius = 10f;
            }
            _container.InjectGameObject(go);
            _objects.Add(go);
        }

        // A swimming zombie in the water off the shore; its loot is registered now, to open once it dies.
        private void CreateSwimmer(Vector3 position)
        {
            var go = new GameObject(_prefabs.Swimmer.Uid);
            go.transform.position = position;
            go.tag = "Enemy";
            go.AddComponent<CapsuleCollider>();
            var drop = go.AddComponent<DropContainerComponent>();
            drop.Uid = _prefabs.Swimmer.Loot;
            drop.Type = DropContainerManager.Container.ContainerType.Enemy;
            drop.enabled = false;
            _dropContainers.CreateContainer(drop);
            go.AddComponent<SwimmerMove>();
            go.AddComponent<SwimmerAttack>();
            go.AddComponent<SoldierDamagable>();
            go.AddComponent<ManagerSwimmer>().SetModel(_prefabs.Swimmer);
            _container.InjectGameObject(go);
            _objects.Add(go);
        }
    }
}
