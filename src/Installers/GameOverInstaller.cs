/*
 * Zenject installer for the game-over scene. It binds scene UI helpers found in the hierarchy,
 * navigation and window controllers, nickname and leaderboard services, and a signal manager. It
 * also binds the boxes, respawn and statistics window managers with their transition types. It
 * finishes by making the statistics window manager the entry point through EnterTo.
 */
using Acme.Gui;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.GameOver;
using Survival.Models;
using Survival.Windows;
using UnityEngine;
using Zenject;
using DataService = Acme.DataService.DictionaryDataService;

namespace Installers
{
    public class GameOverInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            InstallHelpers();
            InstallSignals();
            InstallManagers();

            EnterTo<StatisticsWindowManager>();
        }

        private void InstallSignals()
        {
            Container.Bind<SignalManager>().AsSingle();
            Container.DeclareSignal<OnBack>();
        }
        private void InstallHelpers()
        {
            // FromComponentInHierarchy requires these components to be present in the scene being
            // installed.
            Container.Bind<UIHudController>().FromComponentInHierarchy().AsSingle();
            Container.Bind<UIHudInterface>().FromComponentInHierarchy().AsSingle();
            Container.BindInterfacesAndSelfTo<PrefabsFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<NavigationStack>().AsSingle();
            Container.BindInterfacesAndSelfTo<WindowsController>().AsSingle();
            Container.BindInterfacesAndSelfTo<Nicknames>().AsSingle();
            // The string "Leaderboard" is supplied only to DictionaryDataService, so other string
            // injections are unaffected.
            Container.Bind<string>().FromInstance("Leaderboard").WhenInjectedInto<DataService>();
            Container.BindInterfacesAndSelfTo<Leaderboard>().AsSingle();
        }

        private void InstallManagers()
        {
            Container.BindInterfacesAndSelfTo<BoxesWindowManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<RespawnWindowManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<RespawnWindowManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<StatisticsWindowManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<StatisticsWindowManager.Transitions>().AsSingle();
        }

        /// <summary>
        /// IWindowManager is bound to T only for CodePoint&lt;T&gt;, and that CodePoint is created
        /// eagerly, so it receives T as soon as the container is built. This is called once, with
        /// StatisticsWindowManager.
        /// </summary>
        private void EnterTo<T>() where T : IWindowManager
        {
            Container.Bind<IWindowManager>().To<T>().WhenInjectedInto<CodePoint<T>>();
            Container.BindInterfacesAndSelfTo<CodePoint<T>>().AsSingle().NonLazy();
        }
    }

}
