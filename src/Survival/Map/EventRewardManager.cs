/*
 * Reward window for a finished island event. Open stores the event, and Listen must follow it to
 * roll each reward's amount and fill the view slots. Taking puts every reward into the stack
 * container, finishes the event, saves the player and backs out. Doubling first plays a rewarded
 * video and, on success, doubles each amount within its stack size before taking.
 */
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Advertising;
using Advertising.Enums;
using Survival.MapEvents;
using Survival.Controllers;
using Survival.Views.UIPanels;
using Things.Models;
using UnityEngine;
using Zenject;
using Item = Things.Models.Item;

namespace Survival.Map
{
    public class EventRewardManager : AbstractWindowManager, IOpen<string>
    {
        private readonly UIRewardView _view;
        private readonly MapEventsManager _eventsManager;
        private readonly PlayerManager _playerManager;
        private readonly AdvertiseManager _advertise;
        private readonly AnalyticsManager _analytics;
        private readonly Things.Models.Items _itemsDb;
        private readonly Containers.Controllers.StackContainer _container;
        private readonly OnBack _onBack;
        private readonly AnalyticsManager _analyticsManager;

        private EventData _currentEvent;
        /// <summary>
        /// Rebuilt on every Listen, so reopening the window does not carry old rewards over.
        /// </summary>
        private List<Ingredient> _rewards = new List<Ingredient>();

        public EventRewardManager(
            UIRewardView view,
            MapEventsManager eventsManager,
            PlayerManager playerManager,
            AdvertiseManager advertise,
            AnalyticsManager analytics,
            Items itemsDB,
            Containers.Controllers.StackContainer container,
            OnBack onBack, AnalyticsManager analyticsManager) : base(view)
        {
            _eventsManager = eventsManager;
            _playerManager = playerManager;
            _advertise = advertise;
            _analytics = analytics;
            _itemsDb = itemsDB;
            _container = container;
            _onBack = onBack;
            _analyticsManager = analyticsManager;
            _view = view;
        }

        public override void Listen()
        {
            _rewards.Clear();
            int index = 0;
            foreach (var uid in _currentEvent.Rewards)
            {
                var item = _itemsDb.Get(uid);
                // Amount is one plus the manager's random roll, capped at the item's stack size.
                // For example, a roll of 4 with stack size 3 gives 3.
                var count = 1 + _eventsManager.GetRandomAmount();
                count = Mathf.Min(count, item.StackSize);
                _rewards.Add(new Ingredient
                {
                    Thing = new ThingType(uid),
                    Item = item,
                    Amount = count
                });
                _view.SetReward(index++, item.Icon, count.ToString()); 
            }
            _view.Listen(OnTake, OnDouble);
            _view.SetDublon(_playerManager.GetPlayerJson().Dublon);
        }

        public override void Unlisten()
        {
            _view.Unlisten();
        }

        private void OnDouble()
        {
            _advertise.Controller.Video().Show(OnCompleteVideo);
        }
        
        private void OnCompleteVideo(Result result)
        {
            if (result != Result.Success)
                return;
            
            OnComplete(result, AdvertiseType.Video);
        }

        private void OnComplete(Result result, AdvertiseType advertise)
        {
            int index = 0;
            foreach (var reward in _rewards)
            {
                // Doubling is capped too: 3 with stack size 5 becomes 5, not 6.
                reward.Amount = Mathf.Min(reward.Amount * 2, reward.Item.StackSize);
                _view.SetReward(index++, reward.Item.Icon, reward.Amount.ToString());
            }
            
            _analyticsManager.Event("map.islands.double");

            // Only the video path calls this method, so the tag here is always vast.
            _analytics.Event("ad.impression." +  (advertise == AdvertiseType.Video ? "vast" : "interstitial"), new() { { "ad_place", "islands" } });
            
            OnTake();
        }

        /// <summary>
        /// Both the plain take and the doubled path end here. Rewards are stored first, then the
        /// event is finished and the player saved, and the back signal fires last.
        /// </summary>
        private void OnTake()
        {
            foreach (var reward in _rewards)
            {
                _container.Put(reward.Thing, reward.Amount);
            }
            
            _eventsManager.FinishEvent(_currentEvent.Uid);
            _playerManager.Save();

            _analyticsManager.Event("map.islands.done", new()
            {
                {"name", _currentEvent.Uid}
            });

            _onBack.Fire();
        }

        public void Open(string value)
        {
            _currentEvent = _eventsManager.GetEvent(value);
        }
        
    }
}
