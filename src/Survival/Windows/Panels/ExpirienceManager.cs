/*
 * Keeps the player's experience and level in the saved player JSON and shows them on the HUD
 * status bar. The constructor subscribes to the AddExpirience signal, so gains are handled whether
 * or not the panel is listening, and the panel methods do nothing. Initialize clamps the saved
 * level and draws the first state.
 */
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Gui.Interfaces;
using Save.Models;
using Survival.Controllers;
using Survival.Signals;
using Survival.Views.Panels;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Windows.Panels
{
    public class ExpirienceManager : IPanel, IInitializable, IHud
    {
        private readonly UIHudStatusBar _view;
        private readonly AddExpirience _addExpirience;
        private readonly PlayerLevels _levels;
        private readonly PlayerManager _playerManager;
        private readonly AnalyticsManager _analytics;

        public ExpirienceManager(UIHudStatusBar view, AddExpirience addExpirience,
            PlayerLevels levels, PlayerManager playerManager,
            AnalyticsManager analytics)
        {
            _view = view;
            _addExpirience = addExpirience;
            _levels = levels;
            _playerManager = playerManager;
            _analytics = analytics;
            _addExpirience.Listen(AddExpirience);
        }

        private PlayerJson Player
        {
            get { return _playerManager.GetPlayerJson();}
        }
        
        private float ExpirienceForLevel
        {
            get
            {
                // Indexed by the saved level, so Player.Level must stay below Levels.Length;
                // Initialize and UpLevel keep it there.
                return _levels.Levels[Player.Level].Expirience;
            }
        }
        
        private int CraftPointsForLevel
        {
            get
            {
                return _levels.Levels[Player.Level].CraftPoints;
            }
        }

        private float CurrentExpirience
        {
            get { return Player.CurrentExpirience; }
            set
            {
                Player.CurrentExpirience = value;
                // Reaching the threshold carries the excess into the next level. With 100 needed,
                // 90 held and 30 added, the total of 120 leaves 20; the level rises and the 20 is
                // added again. The leftover is taken before UpLevel, which changes the threshold.
                if (_levelMax > _level && CurrentExpirience >= ExpirienceForLevel)
                {
                    float leftover = CurrentExpirience - ExpirienceForLevel;
                    UpLevel();
                    // The cast drops any fractional leftover.
                    AddExp((int)leftover);
                }
            }
        }

        private int _levelMax
        {
            get { return _levels.Levels.Length;}
        }
        
        private int _level
        {
            // One-based level for display, capped at the number of levels; a saved level of 0
            // shows 1.
            get { return Mathf.Min(Player.Level + 1, _levelMax); }
        }

        public string Uid => "Expirience";


        public void Attach(Transform parent)
        {
        }

        public void Detach()
        {
        }

        public void Listen()
        {
            
        }

        public void Unlisten()
        {
        }

        private void Show(int amount)
        {
            _view.ShowExpirience($"+ {amount}");
        }

        private void AddExpirience(int amount)
        {
            Show(amount);
            AddExp(amount);
        }

        private void AddExp(int amount)
        {
            CurrentExpirience += amount;
           
            _view.SetProgress(CurrentExpirience / ExpirienceForLevel);
        }

        private void UpLevel()
        {
            // At the last table index nothing changes.
            if (Player.Level >= _levels.Levels.Length-1)
                return;
            
            Player.Level += 1;
            // Points come from the new level's entry, because they are read after the increment.
            Player.Points += CraftPointsForLevel;
            
            CurrentExpirience = 0;
            var levelvalue = _level;
            _view.SetLevel(levelvalue);
            _analytics.Event("player.level.up", new Dictionary<string, object> { { "Level", levelvalue.ToString() } });
        }


        public void Initialize()
        {
            // Clamps a saved level that is past the table end, so the level lookups stay in range.
            if (Player.Level >= _levels.Levels.Length - 1)
            {
                Player.Level = _levels.Levels.Length - 1;

            }
            _view.SetLevel(_level);
            _view.SetProgress((CurrentExpirience / ExpirienceForLevel));
        }
    }
}
