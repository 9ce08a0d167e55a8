/*
 * Runs the map panel for one paid island event. Open looks the event up by uid, and Refresh pushes
 * its name, description, data and start flag into the view. Starting an event spends its dublon
 * price, starts it, and replaces the third local push with one scheduled for when the event ends.
 * A successful rewarded video finishes the active event early, collecting opens the reward window
 * with the event uid, and closing fires the map misclick signal. Open must come before any button
 * press, because the handlers read the active event.
 */
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Interfaces;
using Advertising;
using Advertising.Enums;
using Push.Local;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Environment = System.Environment;

namespace Survival.Map
{
    public class EventPanelManager : IPanel
    {
        /// <summary>
        /// Set by Open and null until then. Refresh treats null as nothing to show.
        /// </summary>
        private MapEvents.EventData _active;
        
        private readonly EventPanel _view;
        private readonly Transitions _transitions;
        private readonly MapEvents.MapEventsManager _events;
        private readonly Controllers.PlayerManager _player;
        private readonly ILocalization _localization;
        private readonly AnalyticsManager _analyticsManager;
        private readonly LocalPushManager _localPushManager;
        private readonly LocalPushManager.Settings _localPushSetting;
        private readonly MapSignals.Misclick _misclick;
        private readonly AdvertiseManager _advertise;

        public EventPanelManager(
            EventPanel view,
            Transitions transitions,
            MapEvents.MapEventsManager events,
            Controllers.PlayerManager player,
            ILocalization localization,
            AnalyticsManager analyticsManager,
            LocalPushManager localPushManager,
            MapSignals.Misclick misclick,
            AdvertiseManager advertise, LocalPushManager.Settings localPushSetting)
        {
            _view = view;
            _transitions = transitions;
            _events = events;
            _player = player;
            _localization = localization;
            _analyticsManager = analyticsManager;
            _localPushManager = localPushManager;
            _localPushSetting = localPushSetting;
            _misclick = misclick;
            _advertise = advertise;
        }
        public string Uid => "EventPanel";
        
        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            _view.Listen(OnStartEvent, OnGetReward, OnSpeedUp, OnClose);
        }

        public void Unlisten()
        {
            _view.Unlisten();
        }

        public void Open(string value)
        {
            _active = _events.GetEvent(value);
            Refresh();
        }

        public void Hide()
        {
            _view.Hide();
        }

        private void OnSpeedUp()
        {
            _advertise.Controller.Video().Show(OnShowVideo);
        }
        
        private void OnShowVideo(Result result)
        {
            if (result != Result.Success)
                return;

            _analyticsManager.Event("ad.impression.vast", new () { { "ad_place", "speedup" } });
            _events.QuickFinishEvent(_active.Uid);
            Refresh();
        }

        private void OnClose()
        {
            _misclick.Fire();
        }

        private void OnStartEvent()
        {
            var player = _player.GetPlayerJson();
            // With too few dublons the click ends with no change and no feedback.
            if (player.Dublon < _active.DublonPrice)
                return;
            player.Dublon -= _active.DublonPrice;
            _events.StartEvent(_active.Uid);
            _view.SetDublon(player.Dublon);
            Refresh();
            
            // Cancels any earlier reminder under the same id, so only one is pending.
            _localPushManager.CancelPush(LocalPushIDs.Third);
            
            var endEventTime = System.DateTime.UtcNow;
            
            // Adding EndTime seconds to now and subtracting now gives EndTime as a span, and only
            // its whole minutes are kept. For example, 5400 gives 90 and 90 gives 1.
            var minutes = (int)(endEventTime.AddSeconds(_active.EndTime) - endEventTime).TotalMinutes;
            _localPushManager.CreatePushByIndex(LocalPushIDs.Third, _localPushSetting.JourneyPushIndex, minutes);
                
            _analyticsManager.Event("map.islands.start", new()
            {
                {"name", _active.Uid}
            });
        }

        private void OnGetReward()
        {
            _transitions.EventReward.Fire(_active.Uid);
        }

        private void Refresh()
        {
            if(_active == null)
                return;

            // Outside the Map scene the view is not updated.
            if (SceneManager.GetActiveScene().name != "Map")
                return;
            
            // The final argument is true while no event is running.
            _view.SetEvent(
                _localization.Get($"{_active.Uid}.Name"), 
                _localization.Get($"{_active.Uid}.Description"),
                _events.GetEvent(_active.Uid),
                !_events.IsEventStarted()
                );
            
           
            // New players are shown a balance of 0.
            _view.SetDublon(_player.IsNewPlayer == false? _player.GetPlayerJson().Dublon: 0);

            
        }

        public class Transitions
        {
            public readonly OpenSignal<EventRewardManager, string> EventReward;
            public readonly OnBack OnBack;

            [Inject]
            public Transitions(WindowsController window)
            {
                EventReward = window.Window<EventRewardManager, string>();
            }
       }
    }
}
