/*
 * Serialized scene objects are bound as the instances they are, and the helper, location and
 * manager classes as single instances. The dialog views are switched off before anything opens
 * them. Locations are keyed by string ids, so a view and its controller share one id. EnterTo runs
 * last and hands MapWindowManager to the CodePoint entry point.
 */
using Acme.Gui;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Containers.Controllers;
using Markers.Signals;
using Push.Local;
using Survival.Controllers;
using Survival.Map;
using Survival.MapEvents;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace Installers
{
    /// <summary>
    /// Map scene setup: the five locations under their ids, the map's panning, the island events
    /// with their reward window, the exit pop-up, and the map window that opens first. The
    /// joysticks' JoysPlayerSettings comes from the project container.
    /// </summary>
    public class MapInstaller : MonoInstaller
    {
        /// <summary>
        /// These scene objects are assigned in the Inspector, and InstallHelpers and
        /// InstallLocations bind each one as it is.
        /// </summary>
        [SerializeField] private MapView _map;
        [SerializeField] private RaftLocationView _raft;
        [SerializeField] private LocationView _house;
        [SerializeField] private LocationView _islands;
        [SerializeField] private LocationView _temple;
        [SerializeField] private LocationView _boatIsland;
        [SerializeField] private MapPanView _mapPan;
        [SerializeField] private Dummy _dummy;
        [SerializeField] private EventPanel _eventPanel;
        [SerializeField] private UIRewardView _reward;
        [SerializeField] private UIUpdatesAnnounceView _announce;
        [SerializeField] private UIHudController _hudController;
        [SerializeField] private UIHudInterface _hudInterface;
        [SerializeField] private UIExitFromGameView _exitFromGame;
        /// <summary>
        /// The Game scene binds its own LocationsDb from a field of its own.
        /// </summary>
        [SerializeField] private LocationsDb _locationsDb;

        public override void InstallBindings()
        {
            InstallHelpers();
            InstallSignals();
            InstallLocations();
            InstallManagers();

            EnterTo<MapWindowManager>();
        }

        private void InstallHelpers()
        {
            // Unlike the Game scene, which looks these up in the hierarchy, the map takes them
            // from its own fields.
            Container.Bind<UIHudController>().FromInstance(_hudController).AsSingle();
            Container.Bind<UIHudInterface>().FromInstance(_hudInterface).AsSingle();
            // BindInterfacesAndSelfTo binds the class and each interface it implements to the same
            // single instance.
            Container.BindInterfacesAndSelfTo<PrefabsFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<NavigationStack>().AsSingle();
            Container.BindInterfacesAndSelfTo<WindowsController>().AsSingle();

            Container.BindInstance(_map);
            Container.BindInstance(_mapPan);
            Container.BindInstance(_dummy);
            Container.BindInstance(_eventPanel);
            Container.BindInstance(_reward);
            Container.BindInstance(_announce);
            Container.BindInstance(_exitFromGame);
            Container.BindInstance(_locationsDb);

            // Windows show their views only while open.
            _reward.gameObject.SetActive(false);
            _announce.gameObject.SetActive(false);
            _eventPanel.gameObject.SetActive(false);
            _exitFromGame.gameObject.SetActive(false);
        }

        private void InstallSignals()
        {
            // The signals are declared in this scene's container, because a signal has to be
            // declared before it can be fired or subscribed to.
            Container.Bind<SignalManager>().AsSingle();
            Container.DeclareSignal<OnBack>();
            Container.DeclareSignal<Pause>();
            Container.DeclareSignal<MapSignals.ZoomIn>();
            Container.DeclareSignal<MapSignals.Misclick>();
            Container.DeclareSignal<ListenMarker>();
            Container.DeclareSignal<UnlistenMarker>();
        }

        /// <summary>
        /// Each location is bound as ILocation under its uid, and its view as LocationView under the
        /// same id, which is how LocationFactory and the controllers find them.
        /// </summary>
        private void InstallLocations()
        {
            BindLocation<RaftLocationController>("Raft", _raft);
            BindLocation<HouseLocationController>("House", _house);
            BindLocation<IslandsLocationController>("Islands", _islands);
            BindLocation<TempleLocationController>("Temple", _temple);
            BindLocation<BoatLocationController>("BoatIsland", _boatIsland);

            Container.Bind<LocationFactory>().AsSingle();
            Container.Bind<IslandsManager>().AsSingle();
            // NonLazy builds these two when the container starts instead of on first request.
            Container.BindInterfacesAndSelfTo<MarkerManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<MapPanController>().AsSingle().NonLazy();
        }

        /// <summary>
        /// Four of the views share the type LocationView, so only the id tells them apart. AsSingle
        /// makes one controller per T.
        /// </summary>
        private void BindLocation<T>(string uid, LocationView view) where T : ILocation
        {
            Container.Bind<LocationView>().WithId(uid).FromInstance(view);
            Container.Bind<ILocation>().WithId(uid).To<T>().AsSingle();
        }

        /// <summary>
        /// The player record, the backpack the rewards go to, the event state and the push
        /// reminders, as the Game scene has them.
        /// </summary>
        private void InstallManagers()
        {
            Container.BindInterfacesAndSelfTo<ContainersFactory>().AsSingle();
            // Built on first request by the factory's SuperStack from two storages: a resizable
            // 15-slot Backpack and a fixed 5-slot Belt. AsSingle keeps that one stack for every
            // class that needs it.
            Container.Bind<StackContainer>()
                .FromMethod(c => c.Container.Resolve<ContainersFactory>().SuperStack(
                    new Containers.Models.Storage.Settings { Size = 15, Uid = "Backpack", Resizable = true },
                    new Containers.Models.Storage.Settings { Size = 5, Uid = "Belt", Resizable = false }))
                .AsSingle();
            // Built at start. The quit handler below resolves this same single instance to save
            // it.
            Container.BindInterfacesAndSelfTo<PlayerManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<MapEventsManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<LocalPushAndroidProvider>().AsSingle();
            // LocalPushManager.Settings is bound in ProjectInstaller, so it is visible here from
            // the parent project container.
            Container.BindInterfacesAndSelfTo<LocalPushManager>().AsSingle();

            Container.Bind<AnnounceManager>().AsSingle();
            // Transitions classes are bound with plain Bind, so they can be reached only by their
            // own type.
            Container.Bind<AnnounceManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<UpdatesAnnounceManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<EventPanelManager>().AsSingle();
            Container.Bind<EventPanelManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<EventRewardManager>().AsSingle();
        }

        // Quitting on the map keeps the dublons paid for an event, as leaving it does.
        private void OnApplicationQuit() => Container.Resolve<PlayerManager>().Save();

        private void EnterTo<T>() where T : IWindowManager
        {
            // The condition limits this binding to CodePoint<T>, so other classes that ask for
            // IWindowManager are not handed T by it.
            Container.Bind<IWindowManager>().To<T>().WhenInjectedInto<CodePoint<T>>();
            // NonLazy creates the entry point as soon as the container starts.
            Container.BindInterfacesAndSelfTo<CodePoint<T>>().AsSingle().NonLazy();
        }
    }
}
