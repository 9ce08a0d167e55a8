/*
 * Break window for a closed container. Attach shows each ingredient from ItemsToBreak, coloring
 * the count white when the player's inventory covers it and red otherwise. Pressing break logs a
 * statistic and plays a rewarded video when the network is reachable. A finished video turns the
 * container into an open storage and reopens the backpack on the loot window. Any other outcome
 * goes back and shows an alert.
 */
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Containers.Controllers;
using Other.UISupport;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Signals;
using Survival.Helpers;
using Survival.Views.UIPanels;
using Survival.Widgets;

using System.Linq;
using UnityEngine;

namespace Survival.Windows.Panels {
    public class DropContainerManagerClosed : IPanel, IBackpack {
        private readonly UIDropContainerClosedPanel _view;
        private readonly Controllers.DropContainerManager _containerManager;
        private readonly LocalizationManager _localization;
        private readonly StatisticsInc _statisticsInc;
        private readonly Transitions _transitions;
        private readonly ScreenStateChange _stateChange;
        private readonly InterstitialController _interstitialController;
        private readonly AddItem _addItem;
        private readonly AnalyticsManager _analytics;
        private readonly StackContainer _inventory;
        private readonly DragInventoryManagerExtendable _inventoryManager;
        private readonly Advertising.AdvertiseManager _advertise;
        private Controllers.DropContainerManager.Container _current;
        private bool _isEnoughToBreak;
        private bool _isAdvEnable;

        public DropContainerManagerClosed(UIDropContainerClosedPanel view, Controllers.DropContainerManager containerManager, LocalizationManager localization,
            StatisticsInc statisticsInc, Transitions transitions,
            ScreenStateChange stateChange, InterstitialController interstitialController, StackContainer inventory, DragInventoryManagerExtendable inventoryManager, Advertising.AdvertiseManager advertise,
            AddItem addItem, AnalyticsManager analytics) {
            _view = view;
            _containerManager = containerManager;
            _localization = localization;
            _statisticsInc = statisticsInc;
            _transitions = transitions;
            _stateChange = stateChange;
            _interstitialController = interstitialController;
            _addItem = addItem;
            _analytics = analytics;
            _inventory = inventory;
            _inventoryManager = inventoryManager;
            _advertise = advertise;
        }

        public string Uid => "DropContainerClosed";

        public void Attach(Transform parent) {
            _view.Attach(parent);
            _current = _containerManager.Current;
            _view.Set(_current.ItemsToBreak);
            // Starts true and turns false as soon as any ingredient is missing or short.
            _isEnoughToBreak = true;
            for (int i = 0; i < _current.ItemsToBreak.Cells.Length; i++) {
                var cell = _current.ItemsToBreak.Cells[i];
                // Every break cell is expected to hold a thing; no null check is made here.
                var name = _localization.Get(cell.Thing.Uid + ".Name");
                var color = Color.red;

                if (_inventory.Contains(cell.Thing.Uid)) {
                    // Only the first stack of that thing is compared, so stacks are not summed.
                    // Needing 5 with stacks of 3 and 4 stays red.
                    var firstStack = _inventory.Storage.Cells.First(c => c.Thing == cell.Thing);
                    if (firstStack.Quantity >= cell.Quantity) {
                        color = Color.white;
                    } else {
                        _isEnoughToBreak = false;
                    }
                } else {
                    _isEnoughToBreak = false;
                }

                _view.Refresh(i, UISupport.GetSprite(cell.Thing.Icon), cell.Quantity, name, color);
            }
        }

        public void Detach() {
            _view.Detach();
        }

        public void Listen() {
            var name = _localization.Get("Enemy." + _current.Name);
            _view.Listen(name, UISupport.GetSprite(_current.Icon), OnBreak);
        }

        public void Unlisten() {
            _view.Unlisten();
        }


        private void AdvSwitch(bool isAdvEnable) {
            _isAdvEnable = isAdvEnable;
        }

        /// <summary>
        /// Uses the container Uid in the key, for example player.break.Box.
        /// </summary>
        private void OnBreak() {
            _statisticsInc.Fire("player.break." + _current.Uid);
            ShowVideo();
        }


        private void TakeResources() {
            foreach (var cell in _current.ItemsToBreak.Cells) {
                if (cell != null && cell.Thing != null) {
                    _inventory.Remove(cell.Thing.Uid, cell.Quantity);
                }
            }
        }

        private void ShowVideo() {
            // When offline, the video is never requested: the window goes back and shows
            // NoInternet.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                _transitions.Back.Fire();
                _transitions.Alert.Fire("NoInternet");
                return;
            }
            _advertise.Controller.Video().Show(OnCompleteVideoCell);
        }

        /// <summary>
        /// Finished calls Break, so the loot window opened next on the same Current shows
        /// ItemsToDrop. Failed shows NoInternet, and any other result shows NoVideo.
        /// </summary>
        private void OnCompleteVideoCell(Advertising.Enums.Result advertiseResult) {
            switch (advertiseResult) {
                case Advertising.Enums.Result.Finished:
                // Reports the impression with ad_place set to crack.
                _analytics.Event("ad.impression.vast", new System.Collections.Generic.Dictionary<string, object> { {"ad_place","crack" }});
                _containerManager.Break(_current);
                _transitions.Back.Fire();
                _transitions.Backpack.Fire("DropContainer");
                break;
                case Advertising.Enums.Result.Failed:
                _transitions.Back.Fire();
                _transitions.Alert.Fire("NoInternet");
                break;
                default:
                _transitions.Back.Fire();
                _transitions.Alert.Fire("NoVideo");
                break;
            }
        }

        public class Transitions {
            public readonly OnBack Back;
            public readonly OpenSignal<BackpackManager, string> Backpack;
            public readonly OpenSignal<AlertAttentionPopupManager, string> Alert;
            public Transitions(WindowsController windows, OnBack onBack) {
                Back = onBack;
                Backpack = windows.Window<BackpackManager, string>();
                Alert = windows.Window<AlertAttentionPopupManager, string>();
            }
        }
    }

}
