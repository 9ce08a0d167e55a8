/*
 * Zenject scene installer for the game session. It defines three storage layouts (belt, backpack
 * and equipment) and binds several container views over them. Each view is built at injection time
 * through ContainersFactory and routed to specific consumers by WhenInjectedInto or by id. It also
 * registers single-instance managers, declares the session signals and creates the game timer from
 * a prefab. The signal types declared here are defined at the end of the file.
 */
using Containers;
using Containers.Controllers;
using static Containers.Models.Storage;
using Installers;
using Survival.Controllers;
using Survival.MapEvents;
using Survival.Windows;
using Survival.Windows.Panels;
using Things;
using UnityEngine;
using Zenject;
using Acme.Utils;
using Push.Local;
using Button = Survival.Components.Button;

namespace Installers
{
    public class GameInstaller : MonoInstaller
    {
        [SerializeField] private GameTimer _timer;
        
        public override void InstallBindings()
        {
            // Belt has 5 fixed slots, backpack 15 resizable slots and equipment 4 fixed slots. The
            // lambdas below capture these Settings objects, so every container built for one
            // layout receives the same object.
            Settings belt = new Settings
            {
                Size = 5,
                Uid = "Belt",
                Resizable = false
            };
            Settings backpack = new Settings
            {
                Size = 15,
                Uid = "Backpack",
                Resizable = true
            };
            Settings equipment = new Settings
            {
                Size = 4,
                Uid = "Equipment",
                Resizable = false
            };

            // FromMethod defers the factory lookup until injection, so the ContainersFactory
            // binding further down is already registered when these lambdas run.
            Container
                .Bind<CellContainer>()
                .FromMethod(c => GetContainersFactory(c).Cell(belt))
                .WhenInjectedInto<HudBeltManager>();

            Container
                .Bind<IStorage>()
                .FromMethod(c => GetContainersFactory(c).Container(backpack))
                .WhenInjectedInto<Survival.Views.UIBackpackView>();

            Container
                .Bind<StackContainer>()
                .FromMethod(c => GetContainersFactory(c).Stack(backpack))
                .WhenInjectedInto<Survival.Controllers.InventoryObserver>();

            // Consumator and CraftingQueue both get a combined stack over backpack and belt, but
            // with the two layouts passed in opposite order.
            Container
                .Bind<StackContainer>()
                .FromMethod(c => GetContainersFactory(c).SuperStack(backpack, belt))
                .WhenInjectedInto<Survival.Windows.Consumator>();

            Container
                .Bind<StackContainer>()
                .FromMethod(context => GetContainersFactory(context).SuperStack(belt, backpack))
                .WhenInjectedInto<CraftingQueue>();

            // Unconditional single instance of the backpack-then-belt stack.
            Container
                .Bind<StackContainer>()
                .FromMethod(context => GetContainersFactory(context).SuperStack(backpack, belt))
                .AsSingle();

            // This is one cell container spanning all three layouts.
            Container
                .Bind<CellContainer>()
                .FromMethod(context => GetContainersFactory(context).MultyCell(new[] { backpack, belt, equipment }))
                .AsSingle();

            // These id-tagged storages have no scope, so Zenject calls the method on every
            // injection. Whether that yields a new storage each time depends on ContainersFactory.
            Container
                .Bind<IStorage>()
                .WithId("backpack")
                .FromMethod(context => GetContainersFactory(context).Container(backpack));

            Container
                .Bind<IStorage>()
                .WithId("belt")
                .FromMethod(context => GetContainersFactory(context).Container(belt));

            Container
                .Bind<IStorage>()
                .WithId("equipment")
                .FromMethod(context => GetContainersFactory(context).Container(equipment));

            Container
                .BindInterfacesAndSelfTo<ContainersFactory>()
                .AsSingle();

            // NonLazy creates these managers when the container is built instead of on first
            // request.
            Container
                .BindInterfacesAndSelfTo<PlayerManager>()
                .AsSingle()
                .NonLazy();

            Container
                .BindInterfacesAndSelfTo<MapEventsManager>()
                .AsSingle()
                .NonLazy();

            Container
                .BindInterfacesAndSelfTo<LocalPushManager>()
                .AsSingle();

            
            // Pause carries a bool, OnPickupDropContainer a drop container component,
            // RemoveDropContainer nothing, and EndGameTimer an int.
            Container.DeclareSignal<Pause>();
            Container.DeclareSignal<OnPickupDropContainer>();
            Container.DeclareSignal<RemoveDropContainer>();
            Container.DeclareSignal<EndGameTimer>();
            
            // The timer component comes from a new instance of the serialized prefab, created
            // eagerly.
            Container.BindInterfacesAndSelfTo<GameTimer>().
                FromComponentInNewPrefab(_timer).AsSingle().NonLazy();

            Container
                .BindInterfacesAndSelfTo<LocalPushController>()
                .AsSingle();
            
            Container
                .BindInterfacesAndSelfTo<LocalPushAndroidProvider>()
                .AsSingle();
        }
        
        /// <summary>
        /// Resolves the factory from the container performing the injection, which gives the single
        /// ContainersFactory bound above.
        /// </summary>
        private static ContainersFactory GetContainersFactory(InjectContext context)
        {
            return context.Container.Resolve<ContainersFactory>();
        }
    }

    public class Pause : Signal<bool, Pause>{}
    public class OnPickupDropContainer : Signal<Survival.Components.DropContainerComponent, OnPickupDropContainer>{}
    public class RemoveDropContainer : Signal<RemoveDropContainer>{}
    public class EndGameTimer : Signal<int, EndGameTimer>{}
}
