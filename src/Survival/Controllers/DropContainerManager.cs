/*
 * Keeps the runtime loot containers, keyed by the scene object each sits on. CreateContainer
 * builds a Container from the model named by the component's Uid: it rolls the open loot and
 * copies the break ingredients into storages. OpenContainer makes a container current, switches
 * the screen state to Backpack and opens the window for its type. Those windows read Current and
 * later call Destroy or Break on it. The registry is cleared by the level unload signal.
 */
using System;
using System.Collections.Generic;
using Containers.Models;
using Survival.Components;
using Survival.Models;
using Survival.Signals;
using Things.Controllers;
using Things.Models;
using UnityEngine;
using Zenject;
using Acme.Gui.Signals;
using Survival.Windows;
using LoadLevelManager.Signals;
using Acme.Gui.Controllers;
using System.Linq;

namespace Survival.Controllers {
    public class DropContainerManager : IInitializable {
        private readonly Transitions _transitions;
        private readonly ScreenStateChange _stateChange;
        private readonly Models.DropContainers _dropContainers;
        private readonly Items _items;
        private readonly UnloadLevel _unloadLevel;
        private Container _current;
        /// <summary>
        /// Only one container can be registered per object, because Add throws on a second
        /// CreateContainer for the same object.
        /// </summary>
        private Dictionary<GameObject, Container> _containers = new Dictionary<GameObject, Container>();

        public DropContainerManager(Transitions transitions,
            Items items, Models.DropContainers dropContainers, UnloadLevel unloadLevel, ScreenStateChange stateChange) {
            _transitions = transitions;
            _stateChange = stateChange;
            _items = items;
            _dropContainers = dropContainers;
            _unloadLevel = unloadLevel;
            _unloadLevel.Listen(OnUnloadLevel);
        }
        public Container Current => _current;

        public void OpenContainer(GameObject go) {
            Container container;
            // An object with no registered container is ignored, and Current and the screen state
            // stay unchanged.
            if (!_containers.TryGetValue(go, out container)) {
                return;
            }
            _current = container;
            _stateChange.Fire(ScreenState.Backpack);

            // Enemy and open storage share the loot window, and a closed storage opens the break
            // window. Dublon opens a separate chest window.
            switch (_current.Type) {
                case Container.ContainerType.Enemy:
                case Container.ContainerType.StorageOpen: {
                    _transitions.Backpack.Fire("DropContainer");
                    break;
                }

                case Container.ContainerType.StorageClose: {
                    _transitions.Backpack.Fire("DropContainerClosed");
                    break;
                }
                case Container.ContainerType.Dublon: {
                    _transitions.DublonChest.Fire();
                    break;
                }
            }
        }
        /// <summary>
        /// Removes the registry entry and destroys the whole object. A null component or object
        /// does nothing.
        /// </summary>
        public void FullDestroy(DropContainerComponent dcc) {
            if(dcc == null || dcc.gameObject == null) {
                return;
            }
            _containers.Remove(dcc.gameObject);
            GameObject.Destroy(dcc.gameObject);
        }
        public void Destroy(Container container) {
            // Reverse lookup by reference, linear in the number of containers. With no match, the
            // default pair has a null Key and the method returns.
            var first = _containers.FirstOrDefault(kvp => kvp.Value == container);
            var go = first.Key;
            if(go == null) {
                return;
            }
            _containers.Remove(go);
            // Only the component is removed, so a non-enemy object stays in the scene but can no
            // longer be opened. Destroying the component runs its OnDisable, which raises
            // OnDestroy.
            GameObject.Destroy(go.GetComponent<DropContainerComponent>());
            if (go.CompareTag("Enemy")) {
                GameObject.Destroy(go);
            }
        }
        public void DestroyCurrent() {
            Destroy(_current);
        }
        /// <summary>
        /// Breaking works by retyping: the same Container is then shown by the loot window with its
        /// ItemsToDrop.
        /// </summary>
        public void Break(Container container) {
            container.Type = Container.ContainerType.StorageOpen;
        }
        public void CreateContainer(GameObject go) {
            var cont = go.GetComponent<DropContainerComponent>();
            if(cont == null) {
                Debug.LogError("Нет компонента на объекте!");
                return;
            }
            CreateContainer(cont);
        }
        /// <summary>
        /// The model lookup must find cont.Uid. The open loot is rolled here, once, so reopening
        /// the same container shows the same items.
        /// </summary>
        public void CreateContainer(DropContainerComponent cont) {
            var model = _dropContainers.Get(cont.Uid);
            var dropItems = model.OpenedContainer.GetEntries();
            var dropBreak = model.ClosedContainer.Items;
            var container = new Container(dropItems, dropBreak, _items, cont.Uid, model.OpenedContainer.Icon, model.Name, cont.Type);
            _containers.Add(cont.gameObject, container);
        }
        public void Initialize() { }

        /// <summary>
        /// Clears every registration and removes this handler, so only the first unload after
        /// construction clears the registry.
        /// </summary>
        private void OnUnloadLevel() {
            _containers.Clear();
            _unloadLevel.Unlisten(OnUnloadLevel);
        }

        public class Transitions {
            public readonly OpenSignal<BackpackManager, string> Backpack;
            public readonly OpenSignal<DublonChestOpenManager> DublonChest;

            public Transitions(WindowsController windows) {
                Backpack = windows.Window<BackpackManager, string>();
                DublonChest = windows.Window<DublonChestOpenManager>();
            }
        }

        /// <summary>
        /// Runtime state of one container: two storages sized exactly to their item lists, display
        /// data, and a type that Break can change.
        /// </summary>
        public class Container {
            public Storage ItemsToDrop;
            public Storage ItemsToBreak;
            public string Uid;
            public string Icon;
            public string Name;
            public ContainerType Type;

            private readonly Items _items;

            public Container(List<ItemEntry> itemsToDrop, List<DropContainerModel.ContainerClosed.Ingredient> itemsToBreak, Items items, string uid, string icon, string name, ContainerType type) {
                _items = items;
                Icon = icon;
                Uid = uid;
                Name = name;
                ItemsToDrop = SetStorage(itemsToDrop);
                ItemsToBreak = SetStorage(itemsToBreak);
                Type = type;
            }

            /// <summary>
            /// Each entry takes one cell in order, so cell i holds items[i]. For example, entries
            /// with counts 3 and 1 give a two-cell storage holding 3 and 1.
            /// </summary>
            private Storage SetStorage(List<ItemEntry> items) {
                Storage.Settings settings;
                settings = new Storage.Settings {
                    Size = items.Count,
                };
                var storage = new Storage(settings);
                for (int i = 0; i < items.Count; i++) {
                    storage.Cells[i].Put(_items.Get(items[i].Uid), items[i].Count);
                }
                return storage;
            }
            /// <summary>
            /// Same as the overload above, but ingredients are looked up by Name instead of Uid.
            /// </summary>
            private Storage SetStorage(List<DropContainerModel.ContainerClosed.Ingredient> items) {
                Storage.Settings settings;

                settings = new Storage.Settings {
                    Size = items.Count,
                };
                var storage = new Storage(settings);
                for (int i = 0; i < items.Count; i++) {
                    storage.Cells[i].Put(_items.Get(items[i].Name), items[i].Count);
                }
                return storage;
            }

            public enum ContainerType { Enemy, StorageOpen, StorageClose, Dublon }

        }
    }
}
