/*
 * Loot window for the controller's current container. Attach takes Current and shows its
 * ItemsToDrop with localized names, and the button takes everything. Taking everything fires the
 * remove signal and goes back. An open storage with network reachable is then handed to the
 * double-reward window. Otherwise each item is added to the player and the window closes:
 * statistics are logged, an interstitial is shown, the screen state resets and the container is
 * destroyed.
 */
using Acme.Gui.Interfaces;
using Containers.Models;
using Survival.Controllers;
using Survival.Views.UIPanels;
using UnityEngine;
using Zenject;
using Other.UISupport;
using Acme.Gui.Signals;
using Acme.Gui.Controllers;
using Survival.Signals;
using Acme.Localization.Controllers;
using static Survival.Controllers.DropContainerManager;
using Acme.Analytics;
using Installers;
using Statistics.Signals;
using System;
using Survival.Helpers;

namespace Survival.Windows.Panels {
    public class DropContainerManager : IPanel, IBackpack {
        private readonly UIDropContainerPanel _view;
        private readonly Controllers.DropContainerManager _containerManager;
        private readonly InterstitialController _interstitialController;
        private readonly RemoveDropContainer _removeDropContainer;
        private readonly LocalizationManager _localization;
        private readonly Transitions _transitions;
        private readonly AddItem _addItem;
        private readonly StatisticsInc _statisticsInc;
        private readonly ScreenStateChange _stateChange;

        private Container _current;

        public DropContainerManager(UIDropContainerPanel view, Controllers.DropContainerManager containerManager, LocalizationManager localization,
            AddItem addItem, StatisticsInc statisticsInc,
            ScreenStateChange stateChange, InterstitialController interstitialController, RemoveDropContainer removeDropContainer, Transitions transitions) {
            _view = view;
            _containerManager = containerManager;
            _localization = localization;
            _addItem = addItem;
            _statisticsInc = statisticsInc;
            _transitions = transitions;
            _stateChange = stateChange;
            _interstitialController = interstitialController;
            _removeDropContainer = removeDropContainer;
        }
        public string Uid => "DropContainer";
        public void Attach(Transform parent) {
            _view.Attach(parent);
            // OpenContainer must have set Current before this runs. Listen reads _current, so
            // Attach has to come first.
            _current = _containerManager.Current;
            _view.Set(_current.ItemsToDrop);
            for (int i = 0; i < _current.ItemsToDrop.Cells.Length; i++) {
                var cell = _current.ItemsToDrop.Cells[i];
                // Empty cells are skipped, as in OnClose; their slots stay blank.
                if (cell.Thing == null) continue;
                var name = _localization.Get(cell.Thing.Uid + ".Name");
                _view.Refresh(i, UISupport.GetSprite(cell.Thing.Icon), cell.Quantity, name, Color.white);
            }
        }

        public void Detach() {
            _view.Detach();
        }

        public void Listen() {
            // The header key takes the Enemy. prefix for every container type.
            var name = _localization.Get("Enemy." + _current.Name);
            _view.Listen(name, UISupport.GetSprite(_current.Icon), OnTakeAll);
        }

        public void Unlisten() {
            _view.Unlisten();
        }

        private void OnTakeAll() {
            _removeDropContainer.Fire();
            _transitions.Back.Fire();
            // On the double-reward path nothing is added or destroyed here; the container is
            // passed on whole.
            if (_current.Type == Container.ContainerType.StorageOpen && Application.internetReachability != NetworkReachability.NotReachable) {
                _transitions.DoubleReward.Fire(_current);
            } else {
                OnClose();
            }
        }

        private void OnClose() {
            foreach (var cell in _current.ItemsToDrop.Cells) {
                if (cell != null && cell.Thing != null) {
                    _addItem.Fire(cell.Thing.Uid.Uid, cell.Quantity);
                }
            }
            CloseWindow();
        }

        private void CloseWindow() {
            _statisticsInc.Fire("interface.backpack.exit");
            // For example, a container Uid of Box logs player.loot.Box.
            _statisticsInc.Fire("player.loot." + _current.Uid);
            _interstitialController.Show();
            _transitions.Back.Fire();
            _stateChange.Fire(ScreenState.None);
            // Runs last: it unregisters the container and removes its component, so the object
            // cannot be opened again.
            _containerManager.Destroy(_current);
        }

        public class Transitions {
            public readonly OnBack Back;
            public readonly OpenSignal<DoubleRewardManager, Container> DoubleReward;


            public Transitions(WindowsController window, OnBack onBack) {
                Back = onBack;
                DoubleReward = window.Window<DoubleRewardManager, Container>();
            }
        }
    }
}
