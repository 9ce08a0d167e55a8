/*
 * ScriptableObject installer asset that binds the serialized Items and LocationEventsSetting
 * objects as instances, so every class injected from this container receives these same configured
 * assets.
 */
using Survival.MapEvents;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Installers
{
    [CreateAssetMenu(menuName = "Game Data/GameDataInstaller", fileName = "GameDataInstaller")]
    public class GameDataInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private Items _items;

        [Header("-----Map-----")] [SerializeField]
        private LocationEventsSetting _eventsSetting;

        public override void InstallBindings()
        {
            Container.BindInstance(_items);
            Container.BindInstance(_eventsSetting);
        }
    }
}
