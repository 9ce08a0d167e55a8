/*
 * This panel runs the collector station, which gathers resources into its output cells over time.
 * Listen registers the output storage and the view callbacks, and the panel host calls Step
 * regularly. Step is throttled to about once per second; it updates the ad buttons, advances the
 * station by the current UTC time and refreshes the view. The player cannot pick items out by
 * clicking; OnCollect moves every reachable output cell into the backpack. Two ad flows share the
 * video controller: OnOpenCell unlocks an extra cell, and OnVideo doubles what is already
 * gathered.
 */
namespace Survival.Windows.Panels {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Acme.Analytics;
    using Acme.Gui.Interfaces;
    using Acme.Localization.Controllers;
    using Advertising;
    using Advertising.Enums;
    using Containers;
    using Containers.Controllers;
    using Containers.Models;
    using Spreadsheets.Stepables;
    using Survival.Controllers;
    using Survival.Models;
    using Survival.Signals;
    using Survival.Views.Panels;
    using Survival.Widgets;
    using UnityEngine;
    using Zenject;

    public class CollectorManager : IPanel, IStepable, IBackpack {
        private readonly UICollectorPanel _view;
        private readonly SelectionManager _selection;
        private readonly AdvertiseManager _advertise;
        private readonly StationManager _stations;
        private readonly LocalizationManager _localization;
        private readonly AnalyticsManager _analytics;
        private readonly StackContainer _container;
        private readonly UIDragItem _dragItem;
        private readonly TestAdvSwitch _advSwitch;
        /// <summary>
        /// Index of the cell whose unlock ad was last requested, read in the video callback.
        /// </summary>
        private int _clicked;
        private StationInstance _instance;
        /// <summary>
        /// Current UTC time in whole seconds since 1601, the value handed to the station's Refresh.
        /// </summary>
        private long _seconds;
        /// <summary>
        /// Realtime timestamp of the last station refresh, used to throttle Step.
        /// </summary>
        private float _lastTime;
        private bool _isAdvEnable;
        /// <summary>
        /// Last output state reported to the view, so the collect button is updated only when the
        /// state changes.
        /// </summary>
        private StationInstance.StoragesStateEnum _outputStorageState;
        
        public bool IsPaused { get; private set; }

        public string Uid { get { return "Collector"; } }

        // свойство доступности интернета
        private static bool HasInternet {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public CollectorManager(UICollectorPanel view, SelectionManager selection, AdvertiseManager advertise,
            StationManager stations, LocalizationManager localization, AnalyticsManager analytics, StackContainer container, UIDragItem dragItem, TestAdvSwitch advSwitch) {
            this._view = view;
            this._selection = selection;
            this._advertise = advertise;
            this._stations = stations;
            this._localization = localization;
            this._analytics = analytics;
            this._container = container;
            this._dragItem = dragItem;
            this._advSwitch = advSwitch;
        }

        /// <summary>
        /// Attach must run before Listen, because Listen and every handler read _instance.
        /// </summary>
        public void Attach(Transform parent) {
            this._view.Attach(parent);
            this._instance = this._stations.Current;

        }

        public void Detach() {
            this._view.Detach();
        }

        /// <summary>
        /// The output storage is what gets registered here; the collector's player-facing cells are
        /// its outputs.
        /// </summary>
        public void Listen() {
            this._selection.PutFilter(this.PutFilter);
            this._selection.Filter(this.FilterClick);

            this._selection.Listen(this.Refresh);
            this._selection.Register(this._instance.StorageOutput);

            var name = this._localization.Get("Station." + this.Uid, this._instance.Name);
            this._view.Listen(name, this.OnCollect, this.OnVideo, this.OnOpenCell, this._dragItem);
            // Both the click and the drag callbacks go to OnClick, so a drag is handled as a
            // click.
            this._view.ContainerListen(this.OnClick, this.OnClick, this._instance.StorageOutput);

            this._view.OpenCraftWindow(this._instance.Manufacture.Recipe);

            this._selection.Refresh();
            // Backpack changes also trigger Refresh, keeping the view current while items are
            // moved out.
            this._container.Listen(this.Refresh);
            
            this._advSwitch.Listen(this.AdvSwitch);

            // Data entries "Cell0" and "Cell1" hold 1 once that cell was unlocked through an ad.
            for (var i = 0; i < 2; i++)
            {
                var cell = this._instance.Data.FirstOrDefault(f => f.Key == "Cell" + i);
                if (cell != null && cell.Value == 1)
                {
                    this._view.Deactivate(i, true);
                }
            }
        }

        public void Unlisten() {
            this._selection.Unlisten(this.Refresh);
            this._container.Unlisten(this.Refresh);
            this._selection.Unregister(this._instance.StorageOutput);
            this._selection.PutUnfilter(this.PutFilter);
            this._selection.Unfilter(this.FilterClick);
            this._view.ContainerUnlisten(this._instance.StorageOutput);
            this._view.Unlisten();

            this._advSwitch.Unlisten(this.AdvSwitch);
        }

        private void AdvSwitch(bool isAdvEnable)
        {
            this._isAdvEnable = isAdvEnable;
        }

        /// <summary>
        /// The same stack rule as in the tree panel, without the recipe check: on the output
        /// storage, a drop must be the selected item's own thing and must fit within its stack
        /// size.
        /// </summary>
        private bool PutFilter(Cell cell, int index, CellContainer storage) {
            if (this._instance != null && this._instance.StorageOutput != null && storage != null && storage.Storage == this._instance.StorageOutput && cell != null && cell.Thing != null)
            {
                var selected = storage.Storage.Selected;
                if (selected == null || selected.Thing == null || selected.Thing.Uid.Uid != cell.Thing.Uid.Uid)
                    return false;

                if (cell.Thing == null)
                    return true;

                if ((cell.Quantity + selected.Quantity) > selected.Thing.StackSize)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Every click on an occupied output cell is refused, so items leave the collector only
        /// through OnCollect.
        /// </summary>
        private bool FilterClick(Cell cell, int index, CellContainer storage) {
            if (this._instance != null && this._instance.StorageOutput != null && storage != null && storage.Storage == this._instance.StorageOutput && cell != null && cell.Thing != null)
                return false;

            return true;
        }

        private void OnOpenCell(int index) {
            this._clicked = index;


            this._advertise.Controller.Video().Show(this.OnCompleteVideo);
        }
        /// <summary>
        /// Cell unlocks go through the video controller, so the impression is logged as the vast
        /// type.
        /// </summary>
        private void OnCompleteVideo(Result result) {
            this.OnComplete(result, AdvertiseType.Vast);
        }

        private void OnComplete(Result advertiseResult, AdvertiseType advertise)
        {
            if (advertiseResult != Result.Success)
                return;
            this._analytics.Event("ad.impression."+ (advertise == AdvertiseType.Vast ? "vast" : "interstitial"), new Dictionary<string, object> { { "ad_place", "cell" } });
            var id = "Cell" + this._clicked;

            // First throws if "CellN" is missing from the station's Data.
            this._instance.Data.First(x => x.Key == id).Value = 1;

            this._view.Deactivate(this._clicked, false);
            this._view.Refresh(this._instance.StorageOutput);

            var parameters = new Dictionary<string, object>
            {
                {"containerindex", this._clicked.ToString()}
            };

            this._analytics.Event("station.container.open", parameters);
        }

        private void OnClick(int index, IStorage storage) {
            this._selection.OnClick(index, storage);
        }

        /// <summary>
        /// Cells 0 and 1 are always collected. From index 2 on, a cell is collected only when the
        /// Data entry "Cell{index - 2}" has a nonzero Value. Cells that are empty, or that would
        /// not fit in the backpack, are skipped and keep their contents.
        /// </summary>
        private void OnCollect()
        {
            for (var i = 0; i < this._instance.StorageOutput.Cells.Length; i++)
            {
                if (i > 1)
                {
                    var cell = this._instance.Data.First(x => x.Key == "Cell" + (i - 2));
                    if (cell.Value == 0)
                        continue;
                }

                var outputCell = this._instance.StorageOutput.Cells[i];
                if (outputCell.Thing == null)
                    continue;

                if (!this._container.IsEnoughSpace(outputCell.Thing.Uid, outputCell.Quantity))
                    continue;

                this._container.Put(outputCell.Thing.Uid, outputCell.Quantity);
                outputCell.Reset();
            }

            this._selection.Refresh();
            this._instance.StorageOutput.Fire();
        }

        private void OnClick(int index) {
            this._selection.OnClick(index, this._instance.StorageInput);
        }

        /// <summary>
        /// Called from Step, from selection and backpack changes. It redraws the cells every time
        /// but touches the collect button only when the output state changes, and that button is
        /// active only in the FilledOut state.
        /// </summary>
        private void Refresh() {
            this._view.Refresh(this._instance.StorageOutput);
            var state = this._instance.IsEmptyStorages(this._instance.StorageOutput);
            if (this._outputStorageState != state)
            {
                this._view.SetActiveCollect(state == StationInstance.StoragesStateEnum.FilledOut);
                this._outputStorageState = state;
            }
        }

        private void OnVideo() {

            this._advertise.Controller.Video().Show(this.OnComplete);
        }

        /// <summary>
        /// This overload handles the doubling ad. Each occupied cell gains its own quantity, capped
        /// at the stack size; for example, with a stack size of 50, 10 items become 20, while 30
        /// items gain only 20 and stop at 50.
        /// </summary>
        private void OnComplete(Result advertiseResult) {
            if (advertiseResult == Result.Success) {
                foreach (var cell in this._instance.StorageOutput.Cells) {
                    if (cell.Thing == null) {
                        continue;
                    }

                    var quantity = (cell.Quantity * 2);

                    if (quantity > cell.Thing.StackSize) {
                        quantity = cell.Thing.StackSize - cell.Quantity;
                    }
                    else {
                        quantity = cell.Quantity;
                    }

                    // A cell already at full stack gets 0 added and is left alone.
                    if (quantity > 0) {
                        cell.Add(quantity);
                    }
                }

                var parameters = new Dictionary<string, object> {{"name", this._instance.Name}};
                this._analytics.Event("station.boost", parameters);
                this._analytics.Event("ad.impression.vast",
                    new Dictionary<string, object> {{"ad_place", "doublenet"}});
            }
        }

        /// <summary>
        /// Runs only while the panel is visible and more than one real second has passed since the
        /// last refresh, so the work below happens about once per second.
        /// </summary>
        public void Step() {
            if (this._view.gameObject.activeInHierarchy && Time.realtimeSinceStartup - this._lastTime > 1) {
                // The speed-up ad is offered only when some occupied cell has room left, the first
                // two cells are not both empty, and a video is ready.
                var isActive = !this.IsFullInEachCells() && !this.IsEmptyBesidesBlocked() &&
                               this._advertise.Controller.Video().IsReady();
                this._view.ShowButtonSpeedUp(isActive, !HasInternet);
                this._view.ShowButtonsOpenCells(this._advertise.Controller.Video().IsReady(), !HasInternet);
                var diffTime = (int) (Time.realtimeSinceStartup - this._lastTime);
                if (diffTime > 0) {
                    // FileTime counts 100-nanosecond ticks, so dividing by 10,000,000 gives whole
                    // seconds.
                    this._seconds = DateTime.UtcNow.ToFileTimeUtc() / TimeSpan.TicksPerSecond;
                    this._stations.Current.Refresh(this._seconds);
                    // _lastTime moves forward only when the station was refreshed, so the next
                    // refresh is again at least a second later.
                    this._lastTime = Time.realtimeSinceStartup;
                }

                this.Refresh();
            }
        }

        /// <summary>
        /// True only when every output cell reports IsEmpty.
        /// </summary>
        private bool IsEmpty()
        {
            for (var i = 0; i < this._instance.StorageOutput.Cells.Length; i++)
                if (!this._instance.StorageOutput.Cells[i].IsEmpty())
                    return false;
            return true;
        }

        /// <summary>
        /// Only the first two cells are inspected, and the result is true when both are empty, even
        /// if later cells hold items.
        /// </summary>
        private bool IsEmptyBesidesBlocked()
        {
            var available = this._view.Available;
            for (var i = 0; i < this._instance.StorageOutput.Cells.Length; i++)
                if (i < 2)
                {
                    if (!this._instance.StorageOutput.Cells[i].IsEmpty())
                        return false;
                    if (!this._instance.StorageOutput.Cells[i].IsEmpty() && available[i - 2])
                        return false;
                }
            return true;
        }

        /// <summary>
        /// Returns false as soon as an occupied cell is below its stack size. Empty cells are
        /// skipped, so an all-empty storage also counts as full.
        /// </summary>
        private bool IsFullInEachCells()
        {
            for (var i = 0; i < this._instance.StorageOutput.Cells.Length; i++)
            {
                if (this._instance.StorageOutput.Cells[i] != null &&
                    this._instance.StorageOutput.Cells[i].Thing != null &&
                    !this._instance.StorageOutput.Cells[i].IsEmpty() &&
                    this._instance.StorageOutput.Cells[i].Quantity < this._instance.StorageOutput.Cells[i].Thing.StackSize)
                    return false;
            }
            return true;
        }
    }
}
