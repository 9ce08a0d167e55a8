/*
 * Manages the crafting screen, which pairs a recipe list panel with a craft info panel, each
 * picked by uid from the injected panels. Listen attaches both panels, subscribes them, pauses the
 * game and records the open time. Unlisten detaches and unsubscribes them and lifts the pause.
 * Closing reports how long the window was open, increments an exit statistic, fires the back
 * signal and shows an interstitial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Installers;
using Statistics.Signals;
using Survival.Helpers;
using Survival.Interfaces;
using Survival.Signals;
using Survival.Views;
using UnityEngine;
using Zenject;

namespace Survival.Windows
{
    public class CraftingManager: AbstractWindowManager, IOpen<string>
    {
        private readonly UICraftingView _view;
        private readonly OnBack _onBack;
        private readonly List<ICrafting> _panels;

        private readonly Pause _onPause;
        private readonly AnalyticsManager _analitics;
        private readonly ICrafting _recipes;
        private readonly ICrafting _info;

        private DateTime _openTime;
        private readonly StatisticsInc _statisticsInc;
        private readonly InterstitialController _interstitialController;
        
        public CraftingManager(UICraftingView view, OnBack onBack, List<ICrafting> panels, Pause onPause,
            AnalyticsManager analitics, StatisticsInc statisticsInc, InterstitialController interstitialController) : base(view)
        {
            _panels = panels;
            _onPause = onPause;
            _analitics = analitics;
            // Find reads _panels, which is assigned just above. Each uid must match exactly one
            // panel, or Single throws during construction.
            _recipes = Find("Recipes");
            _info = Find("CraftInfo");
            _view = view;
            _onBack = onBack;
            _statisticsInc = statisticsInc;
            _interstitialController = interstitialController;
        }

        public override void Listen()
        {
            _view.AttachRecipes(_recipes);
            _view.AttachInfo(_info);
            _view.Listen(Close);
            _info.Listen();
            _recipes.Listen();
            // The game stays paused from Listen until Unlisten.
            _onPause.Fire(true);
            _openTime = DateTime.Now;

        }

        public override void Unlisten()
        {
            _view.DetachPanel(_info);
            _view.DetachPanel(_recipes);
            _view.Unlisten();
            _recipes.Unlisten();
            _info.Unlisten();
            _onPause.Fire(false);
        }

        private void Close()
        {
            // The time is measured from the last Listen. For example, 30 seconds open sends
            // RoundTime of 30 as "Time" with "window.look.craft".
            var roundTime = Other.TimeManager.RoundTime((DateTime.Now - _openTime).TotalSeconds);
            var pars = new Dictionary<string, object>
            {
                {"Time", roundTime}
            };
            _analitics.Event("window.look.craft", pars);
            _statisticsInc.Fire("interface.craft.exit");
            _onBack.Fire();
            _interstitialController.Show();
        }

        private ICrafting Find(string search)
        {
            return _panels.Single(x => x.Uid == search);
        }

        /// <summary>
        /// The recipes panel must be a RecipesManager or the cast throws InvalidCastException. The
        /// value is passed on as the recipe to focus on.
        /// </summary>
        public void Open(string value)
        {
            ((Panels.RecipesManager)_recipes).FocusOnRecipie(value);
        }
    }
}
