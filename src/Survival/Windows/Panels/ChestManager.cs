/*
 * A station panel showing a chest's storage, where locked cells can be unlocked by watching a
 * rewarded video. Attach takes the current station instance, so it must run before Listen, which
 * relies on it. Listen registers the chest storage with the selection manager, binds the view and
 * marks cells whose data value is 1. A video click remembers the cell index. On success, the
 * matching "Cell{index}" entry is set to 1, the view is updated and analytics are logged. Unlisten
 * undoes the selection registration and turns the view off.
 */
using Acme.Gui.Interfaces;
using Survival.Controllers;
using Survival.Models;
using Survival.Views.Panels;
using Containers;
using UnityEngine;
using System.Linq;
using Survival.Widgets;
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Advertising;
using Advertising.Enums;
using Things.Models;

namespace Survival.Windows.Panels
{
    public class ChestManager : IPanel, IBackpack
    {
        // VIEW
        private readonly UIChestPanel _view;

        // CONTROLLERS
        private readonly SelectionManager _selection;
        private readonly AdvertiseManager _advertise;
        private readonly StationManager _stations;
        private readonly Acme.Localization.Controllers.LocalizationManager _localization;
        private readonly AnalyticsManager _analytics;

        private readonly UIDragItem _dragItem;
        private readonly Transitions _transitions;

        // DATA
        private int _clicked;

        /// <summary>
        /// Not assigned or read anywhere in this class.
        /// </summary>
        private bool _isAdvEnable;

        private StationInstance _instance;

        public ChestManager(
            UIChestPanel view,
            SelectionManager selection, 
            AdvertiseManager advertise, 
            StationManager stations,
            Acme.Localization.Controllers.LocalizationManager localization,
            AnalyticsManager analytics,
            UIDragItem dragItem,
            Transitions transitions
        )
        {
            _view = view;
            _selection = selection;
            _advertise = advertise;
            _stations = stations;
            _localization = localization;
            _analytics = analytics;
            _dragItem = dragItem;
            _transitions = transitions;
        }

        /// <summary>
        /// The panel identifier, fixed to "Chest".
        /// </summary>
        public string Uid => "Chest";

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
            // The instance is captured once per attach, so a station change while attached is not
            // picked up.
            _instance = _stations.Current;
            _view.Set(_instance.StorageInput);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            _selection.Listen(_view.Refresh);

            _selection.Register(_instance.StorageInput);

            // The title is localized from the "Station.Chest" key using the instance name.
            _view.Listen(_localization.Get("Station.Chest", _instance.Name), OnClick, OnDrag, OnVideo, _dragItem);
            _selection.Refresh();

            // Entries are matched to view cells by array position. A value of 1 marks a cell
            // already unlocked by a video, and this reapplies it on every Listen.
            for (int i = 0; i < _instance.Data.Length; i++)
            {
                if (_instance.Data[i].Value == 1)
                {
                    _view.Deactivate(i, true);
                }
            }

            _view.Blink();
        }

        public void Unlisten()
        {
            // Teardown mirrors Listen, removing the refresh listener before unregistering the
            // storage.
            _selection.Unlisten(_view.Refresh);

            _selection.Unregister(_instance.StorageInput);
            _view.Unlisten();
            _view.Off();
        }

        private void OnClick(int index, IStorage storage)
        {
            _selection.OnClick(index, storage);
        }

        private void OnDrag(int index, IStorage storage)
        {
            _selection.OnDrag(index, storage);
        }

        private void OnVideo(int index)
        {
            D.Log("Click", index);
            _clicked = index;
            _advertise.Controller.Video().Show(OnCompleteVideo);
        }
        
        private void OnCompleteVideo(Result result)
        {
            if (result == Result.Failed)
            {
                // A failure shows the alert and then exits through the check below, so nothing is
                // unlocked.
                _transitions.Alert.Fire("NoInternetInBackPack");
            }
            
            if (result != Result.Success)
            {
                return;
            }

            OnComplete(result, AdvertiseType.Video);
        }

        private void OnComplete(Result advertiseResult, AdvertiseType advertise)
        {
            // A click on index 3 gives the key "Cell3".
            var id = $"Cell{_clicked}";
            // First throws InvalidOperationException if no entry has that key. The value written
            // is the same marker that Listen checks.
            _instance.Data.First(x => x.Key == id).Value = 1;

            D.Log("VV", JsonUtility.ToJson(_instance.Data.First(x => x.Key == id)));
            
            // Only the clicked cell's view changes here. The other cells keep their state until
            // the next Listen.
            _view.Deactivate(_clicked, false);
            _view.Refresh();

            _analytics.Event(
                "station.container.open",
                new()
                {
                    { "containerindex", _clicked.ToString() }
                }
            );
            
            // Only Video reaches this method, so the event name is "ad.impression.vast".
            _analytics.Event($"ad.impression.{( advertise != AdvertiseType.Video ? "interstitial" : "vast" )}", new() {
                { "ad_place", "cell"}
            });
        }

        public class Transitions
        {
            public readonly OpenSignal<AlertAttentionPopupManager, string> Alert;

            public Transitions(WindowsController window)
            {
                Alert = window.Window<AlertAttentionPopupManager, string>();
            }
        }
    }
}
