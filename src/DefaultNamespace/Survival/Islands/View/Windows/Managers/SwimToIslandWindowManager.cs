/*
 * Drives the popup shown before swimming to an island. It fills the view with the island's swim
 * time, localized description and picture, plus up to four trophy item ids, and it handles the
 * swim button. SetIslandManager must run before SetDescription and before any swim click, because
 * both read the stored island. When the island's TimerId is 0, a click closes the popup and starts
 * the swim. Otherwise the click plays a rewarded video, and only a successful view logs an
 * impression and fires the end-game timer signal for that timer id.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Advertising;
using Advertising.Enums;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Installers;
using Survival.Models;
using UnityEngine;
using Zenject;
using Random = System.Random;

namespace DefaultNamespace.Survival.Islands.View.Windows.Managers
{
    public class SwimToIslandWindowManager : AbstractWindowManager, IPopUp
    {
        private readonly SwimToIslandWindow _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localizationManager;
        private readonly AdvertiseManager _advertise;
        private readonly EndGameTimer _endGameTimer;
        private readonly AnalyticsManager _analytics;
        private readonly global::Survival.Models.DropContainers _dropContainers;
        private readonly IslandPrefabs _islands;

        /// <summary>
        /// Set by SetIslandManager and null until then. OnSwim, OnShowVideo and SetDescription all
        /// dereference it.
        /// </summary>
        private IslandManager _island;

        public SwimToIslandWindowManager(SwimToIslandWindow view, OnBack onBack,
            LocalizationManager localizationManager,
            AdvertiseManager advertise, IslandPrefabs islands,
            EndGameTimer endGameTimer, AnalyticsManager analytics,
            global::Survival.Models.DropContainers dropContainers) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _localizationManager = localizationManager;
            _advertise = advertise;
            _endGameTimer = endGameTimer;
            _analytics = analytics;
            _dropContainers = dropContainers;
            _islands = islands;
        }

        public override void Listen()
        {
            _view.Listen(OnClose, OnSwim);
        }

        private void OnClose()
        {
            _onBack.Fire();
        }

        

        public void SetIslandManager(IslandManager island)
        {
            _island = island;
            _view.SetAvailableIsland(island.GetModel());
        }

        public void SetParameters(float distance, int time, int enemies)
        {
            _view.SetTxtParameters(distance, time, enemies);
        }

        public void SetDescription(string desc)
        {
            _view.SetTextDescription(_localizationManager.Get("Islands", desc));
            _view.SetIcon(_islands.GetPicture(_island.GetModel().IslandType));
            _view.SetTrophies(_islands.GetImages(GetTrophiesFromContainers(_island.GetModel().Containers)));
        }

        private void OnSwim()
        {
            // A TimerId of 0 means no cooldown is running, so the swim starts at once. OnClose
            // runs before StartMovingToIsland, so the back signal fires before the move starts.
            if(_island.GetModel().TimerId == 0)
            {
                OnClose();
                _island.StartMovingToIsland();
                return;
            }
            
            _advertise.Controller.Video().Show(OnShowVideo);
        }

        private void OnShowVideo(Result result)
        {
            // Failed, skipped or unconnected video results return here and leave the cooldown
            // running.
            if (result != Result.Success)
                return;
            
            _analytics.Event("ad.impression.vast", new () { { "ad_place", "timereset" } });
            _endGameTimer.Fire(_island.GetModel().TimerId);
        }
        
        /// <summary>
        /// Builds the trophy list by summing, per item uid, the rounded chances of every item in
        /// the island's drop containers. A "DublonStatic" container adds a flat 25 under "Coins"
        /// instead of being looked up. Entries are ordered by total, lowest first, and the first
        /// four keys are kept. With totals Coins=25, A=10 and B=40 the result is [A, Coins, B,
        /// null], so unused slots stay null. Null entries, or entries with no Container, are
        /// skipped.
        /// </summary>
        private string[] GetTrophiesFromContainers(List<DropContainersForIsland> dropContainersForIsland)
        {
            string[] trophies = new string[4];
            
            Dictionary<string,int> dics = new Dictionary<string, int>();
            foreach (var container in dropContainersForIsland)
            {
                if(container == null || container.Container == null)
                    continue;
                
                if (container.Container.Uid == "DublonStatic")
                {
                    AddItem(dics,"Coins",25);
                    continue;
                }
                
                DropContainerModel model = _dropContainers.Get(container.Container.Uid);

                foreach (var item in model.OpenedContainer.Items)
                {
                    AddItem(dics, item.Uid, Mathf.RoundToInt(item.Chance));
                }
            }
            
            // Sorts by total, lowest first, and rebuilds the dictionary whose Keys supply the
            // trophy order.
            dics =  dics.OrderBy(pair => pair.Value).ToDictionary(pair => pair.Key, pair => pair.Value);;

            List<string> keys =  dics.Keys.ToList();

            // Copies at most four keys, which is the array size.
            for (int i = 0; i < (dics.Count <= 4 ? dics.Count : 4); i++)
            {
                trophies[i] = keys[i];
            }

            return trophies;
        }

        /// <summary>
        /// Adds countUid to any existing total for uid, or inserts it if absent. For example, two
        /// DublonStatic containers give Coins = 50.
        /// </summary>
        private void AddItem(Dictionary<string, int> items, string uid, int countUid)
        {
            if (items.ContainsKey(uid))
            {
                var count = items[uid];
                
                items.Remove(uid);
                
                items.Add(uid,count+countUid);
            }
            else
            {
                items.Add(uid,countUid);
            }
        }
    }
}
