/*
 * InstallBindings fills the scene container in a fixed order: helpers, signals, settings assets,
 * views, the entry managers, the HUD panels, the windows, the remaining managers, and EnterTo
 * last. Serialized scene objects and settings are bound as the instances they are. Most manager
 * classes are bound as single instances under their interfaces, and NonLazy marks the ones built
 * at start rather than on first request. Several views are switched off while they are bound, so
 * they stay hidden until their windows attach them. The static OnQuit is raised from
 * OnApplicationQuit and emptied when the installer is destroyed.
 */
using System;
using Acme.Gui;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Construct.Logic;
using Construct.Model;
using Construct.Model.Description;
using DamageSystem.HealthBar;
using DamageSystem.HelthBar;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.View;
using DefaultNamespace.Survival.Islands.View.Windows.Managers;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using DropContainers;
using EnemyNotificationSystem.Static;
using Events;
using InteractableInterface.Signals;
using InteractableTutorial;
using Markers.Signals;
using Observer;
using Quests;
using Save.Models;
using Spreadsheets.Stepables;
using Survival.Ai.Enemy;
using Survival.Ai.Shark;
using Survival.Controllers;
using Survival.Drag;
using Survival.Helpers;
using Survival.Map;
using Survival.Models;
using Survival.Signals;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Widgets;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Installers
{
    /// <summary>
    /// Game scene setup: the HUD and its panels, every window with its view, the scene's managers
    /// and signals, and the driver that steps them. The HUD is the entry window, so it opens when
    /// the scene starts. OnQuit is raised when the game quits.
    /// </summary>
    public class SurvivalInstaller : MonoInstaller
    {
        /// <summary>
        /// Static, so listeners subscribe through the type without holding a reference to the
        /// installer.
        /// </summary>
        public static event Action OnQuit;

        /// <summary>
        /// Header only groups the fields in the Inspector and has no effect on the bindings.
        /// </summary>
        [Header("HUD")]
        [SerializeField] private HudPanelView _hudPanel;
        [SerializeField] private UIHudControlsPanel _hudControls;
        [SerializeField] private UIHudStatusBar _statusBar;
        [SerializeField] private UIConsoleView _console;
        [SerializeField] private UIStaticENSPanel _enemyNotification;
        [SerializeField] private UIHealthBarView _healthBars;
        /// <summary>
        /// The view that EventMessagesManager attaches to the HUD. It is bound in InstallViews, and
        /// its manager in InstallHud.
        /// </summary>
        [SerializeField] private UIEventMessagesView _eventMessages;

        [Header("Windows")]
        [SerializeField] private UIBackpackView _backpack;
        [SerializeField] private UICraftingView _crafting;
        [SerializeField] private UIPauseView _pause;
        [SerializeField] private UIAlertPopup _alert;
        [SerializeField] private UIAlertAttentionPopup _alertAttention;
        [SerializeField] private UIBackToRaftPopup _backToRaft;
        [SerializeField] private UIDoubleRewardView _doubleReward;
        [SerializeField] private UIDublonChestOpenView _dublonChestOpen;
        [SerializeField] private UIExitFromGameView _exitFromGame;
        [SerializeField] private UIHpAlertView _hpAlert;
        [SerializeField] private UINotEnoughSpacePopup _notEnoughSpace;
        [SerializeField] private SwimToIslandWindow _swimToIsland;
        [SerializeField] private SwimIslandWindow _swimIsland;
        /// <summary>
        /// Bound like the other window views but not switched off here, because ShowShading
        /// activates it when asked to shade.
        /// </summary>
        [SerializeField] private Shading _shading;

        [Header("Backpack and crafting panels")]
        [SerializeField] private UIChestPanel _chest;
        [SerializeField] private UIChristmasPanel _christmas;
        [SerializeField] private UICollectorPanel _collector;
        [SerializeField] private UIFabricPanel _fabric;
        [SerializeField] private UICraftInfoPanel _craftInfo;
        [SerializeField] private UIDropContainerPanel _dropContainer;
        [SerializeField] private UIDropContainerClosedPanel _dropContainerClosed;
        [SerializeField] private UIDragInventoryPanel _dragInventory;
        [SerializeField] private UIInventoryInfoPanel _inventoryInfo;
        [SerializeField] private UIRecipesPanel _recipes;
        [SerializeField] private UIDragItem _dragItem;
        [SerializeField] private BuilderPreview _builderPreview;

        [Header("Settings")]
        [SerializeField] private MovementControllerSettings _movement;
        /// <summary>
        /// Written in full because DropContainers is also a namespace imported above.
        /// </summary>
        [SerializeField] private Survival.Models.DropContainers _dropContainers;
        /// <summary>
        /// _statuses itself is never bound. Only the Status entries in its list are, in
        /// InstallSettings.
        /// </summary>
        [SerializeField] private PlayerStatusSettings _statuses;
        [SerializeField] private PlayerLevels _levels;
        [SerializeField] private Constructions _constructions;
        [SerializeField] private Recipes _recipesData;
        [SerializeField] private StartIngridients _startIngredients;
        [SerializeField] private ExtendableBackpackSettings _backpackSettings;
        [SerializeField] private ItemGenerator _itemGenerator;
        [SerializeField] private Pickables _pickables;
        [SerializeField] private ChristmasGifts _christmasGifts;
        /// <summary>
        /// Holds the Enemy and Swimmer models that SpawingObjectsManagerForIsland names its zombies
        /// after and takes their loot and settings from.
        /// </summary>
        [SerializeField] private IslandPrefabs _islandPrefabs;
        /// <summary>
        /// MapInstaller binds its own LocationsDb field in the map scene, so each scene needs its
        /// reference set.
        /// </summary>
        [SerializeField] private LocationsDb _locationsDb;
        /// <summary>
        /// These three are plain settings objects, given default instances in code rather than
        /// assets assigned in the Inspector.
        /// </summary>
        [SerializeField] private Boat _boat = new Boat();
        [SerializeField] private PickableSpawner.Settings _pickableSpawner = new PickableSpawner.Settings();
        [SerializeField] private FloatingItemsManager.Settings _floatingItems = new FloatingItemsManager.Settings();

        /// <summary>
        /// Bindings only register how to build objects. The objects are built after this method
        /// returns: NonLazy ones at once, the rest on first request.
        /// </summary>
        public override void InstallBindings()
        {
            // Keep InstallEntry ahead of the three steps after it, because its summary relies on
            // that order.
            InstallHelpers();
            InstallSignals();
            InstallSettings();
            InstallViews();
            InstallEntry();
            InstallHud();
            InstallWindows();
            InstallManagers();

            // Called after all the other bindings, with HudPanelManager as the window handed to
            // the entry point.
            EnterTo<HudPanelManager>();
        }

        private void InstallHelpers()
        {
            // FromComponentInHierarchy looks each component up in the scene when it is first
            // resolved, and AsSingle keeps the one found.
            Container.Bind<UIHudController>().FromComponentInHierarchy().AsSingle();
            Container.Bind<UIHudInterface>().FromComponentInHierarchy().AsSingle();
            Container.BindInterfacesAndSelfTo<PrefabsFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<NavigationStack>().AsSingle();
            Container.BindInterfacesAndSelfTo<WindowsController>().AsSingle();
            // A plain single instance, as in the Map scene.
            Container.Bind<SignalManager>().AsSingle();

            // The Camera binding below reads Movement.Camera, so it resolves only if a Movement is
            // found in the scene.
            Container.Bind<Movement>().FromComponentInHierarchy().AsSingle();
            // The player's head camera; enemy health bars are projected through it.
            Container.Bind<Camera>().FromMethod(context => context.Container.Resolve<Movement>().Camera).AsSingle();

            // NonLazy builds the driver when the container starts rather than on first request.
            Container.BindInterfacesAndSelfTo<StepablesDriver>().AsSingle().NonLazy();
            // Built only when a class first asks for it.
            Container.BindInterfacesAndSelfTo<InterstitialController>().AsSingle();
        }

        /// <summary>
        /// Pause, OnPickupDropContainer, RemoveDropContainer and EndGameTimer are declared by
        /// GameInstaller in the same scene.
        /// </summary>
        private void InstallSignals()
        {
            // Declared here and also in MapInstaller, because the project container does not
            // declare it and each scene's container needs its own declaration.
            Container.DeclareSignal<OnBack>();

            // SignalBus.Fire throws on an undeclared signal, so any signal type fired in this
            // scene needs its declaration here or in GameInstaller.
            Container.DeclareSignal<ScreenStateChange>();
            Container.DeclareSignal<HideBeltBar>();
            Container.DeclareSignal<Swimming>();
            Container.DeclareSignal<AddSpecialItem>();
            Container.DeclareSignal<RemoveSpecialItem>();
            Container.DeclareSignal<ScreenMessage>();
            Container.DeclareSignal<PlayerLookAt>();
            Container.DeclareSignal<BackpackClose>();
            Container.DeclareSignal<LowStatusSignal>();
            Container.DeclareSignal<BonfireTutorial>();
            Container.DeclareSignal<AddItem>();
            Container.DeclareSignal<AddItemMessage>();
            Container.DeclareSignal<EventMessage>();
            Container.DeclareSignal<Consume>();
            Container.DeclareSignal<Damage>();
            Container.DeclareSignal<DamageWithPosition>();
            Container.DeclareSignal<EnemyCreate>();
            Container.DeclareSignal<EnemyDestroy>();
            Container.DeclareSignal<UpdateInterfaceTree>();
            Container.DeclareSignal<OnInterfaceInitialized>();
            Container.DeclareSignal<RestoreOnVideoSignal>();
            Container.DeclareSignal<TestAdvSwitch>();
            Container.DeclareSignal<TestSpawnPickable>();
            Container.DeclareSignal<RecipeSelect>();
            Container.DeclareSignal<ItemCrafted>();
            Container.DeclareSignal<AddExpirience>();
            Container.DeclareSignal<TutorialStepDone>();
            Container.DeclareSignal<TutorialDone>();
            // The map scene declares these two as well, since markers are used there too.
            Container.DeclareSignal<ListenMarker>();
            Container.DeclareSignal<UnlistenMarker>();
            Container.DeclareSignal<ActionDone>();
        }

        private void InstallSettings()
        {
            // Each asset is bound under its own class, so any constructor that names that class
            // receives this instance.
            Container.BindInstance(_movement);
            Container.BindInstance(_dropContainers);
            Container.BindInstance(_pickableSpawner);
            Container.BindInstance(_floatingItems);
            Container.BindInstance(_levels);
            Container.BindInstance(_constructions);
            Container.BindInstance(_recipesData);
            Container.BindInstance(_startIngredients);
            Container.BindInstance(_backpackSettings);
            Container.BindInstance(_itemGenerator);
            Container.BindInstance(_pickables);
            Container.BindInstance(_christmasGifts);
            Container.BindInstance(_islandPrefabs);
            Container.BindInstance(_locationsDb);
            Container.BindInstance(_boat);

            // Health, Hunger and Thirst: the same instances reach every List<Status>.
            foreach (var status in _statuses.Statuses)
            {
                // There is one binding per entry, so asking for a single Status would find
                // several, and consumers take the list instead.
                Container.Bind<Status>().FromInstance(status);
            }
        }

        private void InstallViews()
        {
            // The HUD views, each bound under its own type for its manager to inject.
            Container.BindInstance(_hudPanel);
            Container.BindInstance(_hudControls);
            Container.BindInstance(_statusBar);
            Container.BindInstance(_console);
            Container.BindInstance(_enemyNotification);
            Container.BindInstance(_healthBars);
            Container.BindInstance(_eventMessages);

            Container.BindInstance(_backpack);
            Container.BindInstance(_crafting);
            Container.BindInstance(_pause);
            Container.BindInstance(_alert);
            Container.BindInstance(_alertAttention);
            Container.BindInstance(_backToRaft);
            Container.BindInstance(_doubleReward);
            Container.BindInstance(_dublonChestOpen);
            Container.BindInstance(_exitFromGame);
            Container.BindInstance(_hpAlert);
            Container.BindInstance(_notEnoughSpace);
            // _swimToIsland keeps the active state it has in the scene. Only _swimIsland is
            // switched off below.
            Container.BindInstance(_swimToIsland);
            // Shown by its island manager only while swimming to an island.
            _swimIsland.gameObject.SetActive(false);
            Container.BindInstance(_swimIsland);
            Container.BindInstance(_shading);

            // Backpack and crafting panels stay hidden until their window attaches them.
            foreach (var panel in new MonoBehaviour[]
                     {
                         _chest, _christmas, _collector, _fabric, _craftInfo, _dropContainer,
                         _dropContainerClosed, _dragInventory, _inventoryInfo, _recipes
                     })
            {
                // The array is typed MonoBehaviour so one loop can hide ten panels of different
                // classes. This runs during binding, before any manager is built.
                panel.gameObject.SetActive(false);
            }

            Container.BindInstance(_chest);
            Container.BindInstance(_christmas);
            Container.BindInstance(_collector);
            Container.BindInstance(_fabric);
            Container.BindInstance(_craftInfo);
            Container.BindInstance(_dropContainer);
            Container.BindInstance(_dropContainerClosed);
            Container.BindInstance(_dragInventory);
            Container.BindInstance(_inventoryInfo);
            Container.BindInstance(_recipes);
            // _dragItem and _builderPreview are not in the hiding loop, so they keep whatever
            // active state the scene gives them.
            Container.BindInstance(_dragItem);
            Container.BindInstance(_builderPreview);
        }

        /// <summary>
        /// The IHud panels; HudPanelManager receives them all through List&lt;IHud&gt;. Stepping
        /// panels also land in the driver's lists.
        /// </summary>
        private void InstallHud()
        {
            // NonLazy builds the manager at start. Its Transitions class is built only when
            // something first asks for it.
            Container.BindInterfacesAndSelfTo<HudControlsManager>().AsSingle().NonLazy();
            // Here Transitions classes go through BindInterfacesAndSelfTo, unlike the plain Bind
            // in MapInstaller, so they are also reachable through their interfaces.
            Container.BindInterfacesAndSelfTo<HudControlsManager.Transitions>().AsSingle();
            // The action button's activities (its List<IActivity>).
            Container.BindInterfacesAndSelfTo<Survival.Activities.UseActivity>().AsSingle();
            // Like UseActivity above, each of these is also bound under the interfaces it
            // implements, which is how the action button's list collects all four.
            Container.BindInterfacesAndSelfTo<Survival.Activities.PickupActivity>().AsSingle();
            Container.BindInterfacesAndSelfTo<Survival.Activities.BuildActivity>().AsSingle();
            Container.BindInterfacesAndSelfTo<Survival.Activities.SpearActivity>().AsSingle();
            Container.BindInterfacesAndSelfTo<HealthManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<HealthManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<ExpirienceManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ConsoleManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<StaticENSManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<HealthBarManager>().AsSingle().NonLazy();
            // NonLazy matters here. EventMessagesManager subscribes to EventMessage in its
            // constructor, so if it were lazy, events fired before anything asked for it would be
            // missed.
            Container.BindInterfacesAndSelfTo<EventMessagesManager>().AsSingle().NonLazy();
        }

        /// <summary>
        /// Bound before the other IInitializables, which run in binding order: the marker manager
        /// listens before anything places a marker, and HudPanelManager loads or creates the save
        /// before the managers that read the player record initialize.
        /// </summary>
        private void InstallEntry()
        {
            // NonLazy here too. The map scene binds its own MarkerManager the same way.
            Container.BindInterfacesAndSelfTo<MarkerManager>().AsSingle().NonLazy();
            // Bound without NonLazy, so it is built when first resolved.
            Container.BindInterfacesAndSelfTo<HudPanelManager>().AsSingle();
        }

        private void InstallWindows()
        {
            // Window managers are NonLazy so each exists from scene start. The Transitions classes
            // beside them stay lazy.
            Container.BindInterfacesAndSelfTo<BackpackManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<BackpackManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<CraftingManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<PauseManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<AlertPopupManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<AlertAttentionPopupManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<BackToRaftPopupManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DoubleRewardManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DoubleRewardManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<DublonChestOpenManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DublonChestOpenManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<ExitFromGameManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<HpAlertManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<HpAlertManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<NotEnoughSpacePopupManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<SwimToIslandWindowManager>().AsSingle().NonLazy();

            // Backpack panels (List<IBackpack>) and crafting panels (List<ICrafting>).
            Container.BindInterfacesAndSelfTo<ChestManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ChestManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<ChristmasManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ChristmasManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<CollectorManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<FabricManager>().AsSingle().NonLazy();
            // Named in full because Survival.Controllers also has a DropContainerManager, bound in
            // InstallManagers.
            Container.BindInterfacesAndSelfTo<Survival.Windows.Panels.DropContainerManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<Survival.Windows.Panels.DropContainerManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<DropContainerManagerClosed>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DropContainerManagerClosed.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<CraftInfoManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<CraftInfoManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<RecipesManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DragInventoryManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<InventoryInfoManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DragInventoryManagerExtendable>().AsSingle().NonLazy();
            // Only the nested Transitions of SwimIslandWindow is bound here. The SwimIslandWindow
            // view itself is bound in InstallViews.
            Container.BindInterfacesAndSelfTo<SwimIslandWindow.Transitions>().AsSingle();
        }

        private void InstallManagers()
        {
            // Player and progress.
            Container.BindInterfacesAndSelfTo<PlayerStatus>().AsSingle().NonLazy();
            // NonLazy like PlayerStatus above. The other player and progress managers below are
            // built on first request.
            Container.BindInterfacesAndSelfTo<WorldTimeManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ObserverManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<QuestManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<TutorialManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<InteractableTutorialManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<SharkManager>().AsSingle();

            // Items, stations and building.
            Container.BindInterfacesAndSelfTo<Builder>().AsSingle();
            Container.BindInterfacesAndSelfTo<Coordinates>().AsSingle();
            Container.BindInterfacesAndSelfTo<Building>().AsSingle();
            Container.BindInterfacesAndSelfTo<StationManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<SelectionManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<CraftingQueue>().AsSingle();
            // Of the item, station and building classes, only HudBeltManager is built at start.
            Container.BindInterfacesAndSelfTo<HudBeltManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<PoolManager>().AsSingle();

            // Islands.
            Container.BindInterfacesAndSelfTo<IslandsGenerator>().AsSingle().NonLazy();
            // IslandsGenerator above is built at start, but this class is built on first request.
            // It is built with the DiContainer Zenject supplies, the controllers'
            // DropContainerManager, MarkerInstaller and the IslandPrefabs bound in
            // InstallSettings.
            Container.BindInterfacesAndSelfTo<SpawingObjectsManagerForIsland>().AsSingle();

            Container.BindInterfacesAndSelfTo<SaveGameManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<MovementController>().AsSingle().NonLazy();
            // The DropContainerManager that SpawingObjectsManagerForIsland registers island loot
            // and swimmer loot with.
            Container.BindInterfacesAndSelfTo<Survival.Controllers.DropContainerManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<Survival.Controllers.DropContainerManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<InventoryObserver>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<InventoryObserver.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<Consumator>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<PickableSpawner>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<PickablesManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<FloatingItemsManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ProcessesManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<BuilderPreviewManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DublonChestOpenController>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DublonChestOpenController.Transitions>().AsSingle();
            // A single instance bound here. SpawingObjectsManagerForIsland calls its CreateMarkers
            // with each island's containers.
            Container.BindInterfacesAndSelfTo<MarkerInstaller>().AsSingle().NonLazy();
        }

        /// <summary>
        /// Restricts the IWindowManager binding to CodePoint&lt;T&gt; so it picks T, and NonLazy
        /// creates the entry point when the scene starts.
        /// </summary>
        private void EnterTo<T>() where T : IWindowManager
        {
            Container.Bind<IWindowManager>().To<T>().WhenInjectedInto<CodePoint<T>>();
            Container.BindInterfacesAndSelfTo<CodePoint<T>>().AsSingle().NonLazy();
        }

        private void OnApplicationQuit()
        {
            // The null check skips the call when nothing has subscribed, since invoking a null
            // event throws.
            if (OnQuit != null)
                OnQuit();
        }

        /// <summary>
        /// The handlers belong to this scene's objects, so they go with it.
        /// </summary>
        private void OnDestroy()
        {
            // Setting the static event to null drops every handler at once, so a reloaded scene
            // starts with none left from the old one.
            OnQuit = null;
        }
    }
}
