/*
 * Shows the game-over statistics window. It reads the saved player record and three local
 * statistic totals, then converts the totals to whole numbers for the view. It sets an
 * upper-cased, localized death-reason heading and shows a banner before the base window shows.
 * Listen hooks the view's next action to OnNext, which fires the respawn window transition.
 */
using UnityEngine;
using Acme.Gui.Abstractions;
using System.Globalization;
using Acme.Localization.Controllers;
using Acme.Cloud.DataService.Interfaces;
using Save.Models;
using System.Collections.Generic;

namespace Survival.GameOver
{
    public class StatisticsWindowManager : AbstractWindowManager
    {
        public class Transitions
        {
            public readonly Acme.Gui.Signals.OpenSignal<Windows.RespawnWindowManager> Respawn;

            [Zenject.Inject]
            public Transitions(Acme.Gui.Controllers.WindowsController window)
            {
                // Both open signals are fetched from the windows controller once, at injection,
                // and fired later to open their windows.
                Respawn = window.Window<Windows.RespawnWindowManager>();
                Boxes = window.Window<BoxesWindowManager>();
            }

            public Acme.Gui.Signals.OpenSignal<BoxesWindowManager> Boxes { get; set; }
        }

        private readonly StatisticsWindowView _view;
        private readonly Transitions _transitions;
        private readonly IDataService _dataService;
        private readonly LocalizationManager _localization;
        private readonly Statistics.StatisticsManager _statisticsManager;
        private readonly Advertising.AdvertiseManager _advertise;

        public StatisticsWindowManager(
            StatisticsWindowView view,
            Transitions transitions,
            IDataService dataService,
            LocalizationManager localization,
            Statistics.StatisticsManager statisticsManager,
            Advertising.AdvertiseManager advertise) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _dataService = dataService;
            _localization = localization;
            _statisticsManager = statisticsManager;
            _advertise = advertise;
        }

        public override void Show()
        {
            // The view receives the values in this order: time score, kills, collected resources.
            var stats = new List<long>();
            PlayerJson json = _dataService.GetObject<PlayerJson>("Player.Data");

            // The game-time total is divided by 900, and the long cast at 60 truncates it. For
            // example, a total of 1349 gives 1.498, which is stored as 1.
            double score = _statisticsManager.GetLocalEntry("player.gameTime").Total / 900.0;
            double kill = _statisticsManager.GetLocalEntry("player.enemyKills").Total;
            double res = _statisticsManager.GetLocalEntry("resource.collected.all").Total;

            stats.Add((long)score);
            stats.Add((long)kill);
            stats.Add((long)res);

            // The saved death value is an argument to the localized reason. Invariant upper-casing
            // keeps the heading independent of device culture.
            string reason = _localization.Get("GameOver.Reason", json.Death);
            _view.SetHeading(reason.ToUpper(CultureInfo.InvariantCulture));
            _view.Show(stats.ToArray());

            _advertise.Controller.Banner().Show(Advertising.Enums.BannerPosition.MIDDLE_BOTTOM, 4);

            base.Show();
        }

        public override void Listen()
        {
            _view.Listen(OnNext);
        }

        private void OnNext()
        {
            // The listener is removed first, so further presses on this view do not fire the
            // respawn transition again.
            _view.Unlisten();
            _transitions.Respawn.Fire();
        }

        private static void RateUs()
        {
            Application.OpenURL("market://details?id=YOUR_PACKAGE_NAME");
        }

        /// <summary>
        /// The share action reuses RateUs and opens the same market link.
        /// </summary>
        private void OnShare()
        {
            RateUs();
        }
    }
}
