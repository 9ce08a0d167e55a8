/*
 * Runs the station window for the current station: its output storage, the collect button and an
 * ad-powered boost. Attach captures the current station, and Listen wires the selection filters,
 * the view and the ad switch to that instance, so Attach must come before Listen; Unlisten undoes
 * them. Step works at most about once per second while the view is visible, advancing the station
 * clock and redrawing. Collect moves output into the player's container, and a finished video
 * doubles the output up to the stack size.
 */
using System;
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Advertising;
using Construct.Model;
using Containers;
using Containers.Controllers;
using Containers.Models;
using Spreadsheets.Stepables;
using Statistics.Signals;
using Survival.Animations.Controllers;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Views.UIPanels;
using Survival.Widgets;
using Things.Models;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Survival.Windows.Panels
{
    public class FabricManager : IPanel, IStepable, IBackpack
    {
        private readonly UIFabricPanel _view;
        private readonly SelectionManager _selection;
        private readonly StationManager _stations;

        private readonly LocalizationManager _localization;
        private readonly AnalyticsManager _analytics;
        private readonly StackContainer _container;
        private readonly UIDragItem _dragItem;

        /// <summary>
        /// Whole seconds since the file-time epoch, passed to the station's Refresh.
        /// </summary>
        private long _seconds;
        /// <summary>
        /// Real time of the last station refresh, used to throttle Step.
        /// </summary>
        private float _lastTime;

        private int _clicked = 0;
        /// <summary>
        /// Last seen output state; Refresh only toggles the collect button when this changes.
        /// </summary>
        private StationInstance.StoragesStateEnum _outputStorageState;

        private readonly AdvertiseManager _advertise;
        private readonly TestAdvSwitch _advSwitch;

        private bool _isAdvEnable;

        public FabricManager(UIFabricPanel view, SelectionManager selection, AdvertiseManager advertise,
            StationManager stations, LocalizationManager localization, AnalyticsManager analytics,
            StackContainer container, UIDragItem dragItem, TestAdvSwitch advSwitch)
        {
            _view = view;
            _selection = selection;
            _advertise = advertise;
            _stations = stations;
            _localization = localization;
            _analytics = analytics;
            _container = container;
            _dragItem = dragItem;
            _advSwitch = advSwitch;
        }

        public string Uid => "Fabric";

        private StationInstance _instance;
        private static bool HasInternet => Application.internetReachability != NetworkReachability.NotReachable;

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
            // Captured on each attach; Listen and the callbacks use this instance, while Step
            // refreshes _stations.Current.
            _instance = _stations.Current;
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            _selection.PutFilter(PutFilter);
            _selection.Filter(FilterClick);
            _selection.Listen(Refresh);

            _selection.Register(_instance.StorageOutput);
            var name = _localization.Get("Station.Fabric", _instance.Name);

            _view.Listen(name, OnCollect, OnVideo, _dragItem);
            _view.ContainerListen(OnClick, OnClick, _instance.StorageOutput);

            _view.OpenCraftWindow(_instance.Manufacture.Recipe);

            // Triggers the subscribed Refresh once so the view matches the storage straight away.
            _selection.Refresh();

            _advSwitch.Listen(AdvSwitch);
        }

        public void Unlisten()
        {
            _selection.Unlisten(Refresh);

            _selection.Unregister(_instance.StorageOutput);
            _selection.PutUnfilter(PutFilter);
            _selection.Unfilter(FilterClick);

            _view.ContainerUnlisten(_instance.StorageOutput);
            _view.Unlisten();

            _advSwitch.Unlisten(AdvSwitch);
        }

        private void AdvSwitch(bool isAdvEnable)
        {
            _isAdvEnable = isAdvEnable;
        }

        /// <summary>
        /// Allows every put outside this station's output, or with no item. Into the output it
        /// allows only the item already in cell 0, and only if the total fits one stack: 15 held
        /// plus 10 with a stack of 20 is refused. An empty cell 0 refuses all puts.
        /// </summary>
        private bool PutFilter(Cell cell, int index, CellContainer storage)
        {
            if (_instance == null || _instance.StorageOutput == null || storage == null || storage.Storage != _instance.StorageOutput || cell.Thing == null) return true;
            var buffer = storage.Storage.Cells[0];
            if (buffer.Thing == null) return false;
            if (buffer.Thing.Uid.Uid != cell.Thing.Uid.Uid) return false;
            if (buffer.Quantity + cell.Quantity > cell.Thing.StackSize) return false;
            return true;
        }

        /// <summary>
        /// Returns false only for a non-empty cell in this station's output; every other case
        /// returns true.
        /// </summary>
        private bool FilterClick(Cell cell, int index, CellContainer storage)
        {
            if (_instance == null || _instance.StorageOutput == null ||
                    storage == null || storage.Storage != _instance.StorageOutput ||
                    cell == null || cell.Thing == null) return true;
            return false;
        }

        private void OnClick(int index, IStorage storage)
        {
            _selection.OnClick(index, storage);
        }

        private void OnCollect()
        {
            foreach (var cell in _instance.StorageOutput.Cells)
            {
                // Empty cells are skipped, so cells after a gap are collected too.
                if (cell.Thing == null) continue;
                // Cells whose whole quantity does not fit are left in place, with no partial move.
                if (!_container.IsEnoughSpace(cell.Thing.Uid, cell.Quantity)) continue;

                _container.Put(cell.Thing.Uid, cell.Quantity);
                cell.Reset();
            }
            
            _selection.Refresh();
            // Fires the storage change once, after all cells are handled.
            _instance.StorageOutput.Fire();
        }

        private void Refresh()
        {
            _view.Refresh(_instance.StorageOutput);

            var storageState = _instance.IsEmptyStorages(_instance.StorageOutput);
            if (_outputStorageState != storageState)
            {
                // Collect is enabled only when the output state is FilledOut.
                _view.SetActiveCollect(storageState == StationInstance.StoragesStateEnum.FilledOut);
                _outputStorageState = storageState;
            }
        }

        /// <summary>
        /// Shows a rewarded video; OnComplete applies the boost.
        /// </summary>
        private void OnVideo()
        {
            _advertise.Controller.Video().Show(OnComplete);
        }

        /// <summary>
        /// Only a finished video boosts. Each non-empty cell gains its own quantity, or less if
        /// that would pass the stack size: with a stack of 20, 5 becomes 10, 15 becomes 20, and a
        /// full stack gains nothing.
        /// </summary>
        private void OnComplete(Advertising.Enums.Result advertiseResult)
        {
            if (advertiseResult == Advertising.Enums.Result.Finished)
            {
                foreach (var cell in _instance.StorageOutput.Cells)
                {
                    if (cell.Thing == null) continue;

                    var diff = cell.Quantity * 2;
                    if (diff > cell.Thing.StackSize)
                    {
                        diff = cell.Thing.StackSize - cell.Quantity;
                    }
                    else
                    {
                        diff = cell.Quantity;
                    }

                    if (diff > 0)
                    {
                        cell.Add(diff);
                    }
                }

                _analytics.Event("station.boost", new Dictionary<string, object> { { "name", _instance.Name } });
                // The LobsterTrap station reports a different ad place.
                if (_instance.Name == "LobsterTrap")
                {
                    _analytics.Event("ad.impression.vast.craft", new Dictionary<string, object> { { "ad_place", "doublenet" } });
                }
                else
                _analytics.Event("ad.impression.vast.craft", new Dictionary<string, object> { { "ad_place", "craft" } });
            }
        }


        public bool IsPaused { get; private set; }

        public void Step()
        {
            // Skips while the view is hidden, or until more than a second has passed since the
            // last refresh.
            if (!_view.gameObject.activeInHierarchy || Time.realtimeSinceStartup - _lastTime <= 1)
            {
                return;
            }

            // Speed-up shows only when the first output cell holds something and a video is ready;
            // the second argument reports that there is no internet.
            _view.ShowButtonSpeedUp(!_instance.StorageOutput.Cells[0].IsEmpty() &&
                                    _advertise.Controller.Video().IsReady(), !HasInternet);
            // Past the guard this is at least 1, so the clock refresh runs on every Step that gets
            // this far.
            var progress = (int)(Time.realtimeSinceStartup - _lastTime);
            if (progress > 0)
            {
                // File time counts 100-nanosecond ticks from 1601, so dividing by ticks per second
                // gives whole seconds.
                _seconds = DateTime.UtcNow.ToFileTimeUtc() / TimeSpan.TicksPerSecond;
                _stations.Current.Refresh(_seconds);
                _lastTime = Time.realtimeSinceStartup;
            }

            Refresh();
        }
    }
}
