/*
 * ScriptableObject installer holding the game-over prefabs and box settings. The box view and the
 * settings are bound as plain instances, while each window prefab goes through BindWindow.
 */
using Acme.Gui;
using Survival.GameOver;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Installers
{
    [CreateAssetMenu(menuName = "Settings/GameOver Settings", fileName = "GameOverSettings")]
    public class GameOverSettingsInstaller : ScriptableObjectInstaller<GameOverSettingsInstaller>
    {
        [SerializeField] private BoxView _box;
        [SerializeField] private BoxesWindowView _boxes;
        [SerializeField] private RespawnWindowView _respawn;
        [SerializeField] private StatisticsWindowView _statistics;

        [Header("Inventory")] [SerializeField] private Items _items;


        [SerializeField] private BoxesWindowManager.Settings _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_box);
            Container.BindInstance(_settings);

            BindWindow(_boxes);
            BindWindow(_statistics);
            BindWindow(_respawn);
        }

        /// <summary>
        /// This is a two-step binding. The raw prefab is visible only to
        /// UiControllerFactory&lt;T&gt;, and every other consumer of T gets the single object that
        /// the factory produces from it, not the prefab itself.
        /// </summary>
        private void BindWindow<T>(T prefab) where T : Object
        {
            Container
                .Bind<T>()
                .FromMethod(x => prefab)
                .WhenInjectedInto<UiControllerFactory<T>>();

            Container
                .Bind<T>()
                .FromFactory<UiControllerFactory<T>>()
                .AsSingle();
        }
    }

}
