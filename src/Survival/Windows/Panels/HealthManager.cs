/*
 * Drives the hunger and thirst bars on the HUD and their restore-by-video buttons. Step redraws
 * the bars and enables a restore button when that stat is under 75% of its maximum and its timer
 * has reached its period. Pressing a button checks connectivity and shows a rewarded video. A
 * finished video resets the timer and adds a quarter of the maximum, capped at full; an
 * unavailable video shows the no-internet alert, and any other result locks the button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Advertising;
using Spreadsheets.Stepables;
using Survival.Models;
using Survival.Signals;
using Survival.Views.Panels;
using Survival.Widgets.Enums;
using Survival.Widgets.UI.Button;
using UnityEngine;
using Zenject;


namespace Survival.Windows.Panels
{
    public class HealthManager : IPanel, IStepable, IHud
    {
        private readonly UIHudStatusBar _view;
        private readonly PlayerStatus _statusPlayer;
        private readonly AdvertiseManager _advertise;
        private readonly AnalyticsManager _analytics;
        private readonly Transitions _transitions;

        private Status _hunger;
        private Status _thirst;
        
        private RestoringType _restoringType;

        /// <summary>
        /// Fractions of a stat's maximum: going below 0.95 sets _preloaded, below 0.75 allows the
        /// restore button, and a restore adds 0.25.
        /// </summary>
        private float _preloadPercent = 0.95f;
        private float _showButtonPercent = 0.75f;
        private float _restoringPercent = 0.25f;


        private bool _preloaded;

        private float _currentHungre;
        private float _currentThirst;
        
        private Status _currentStatus;

        private bool _showVideo;

        /// <summary>
        /// Hunger and Thirst statuses must be in the list, since First throws otherwise.
        /// </summary>
        public HealthManager(UIHudStatusBar view, PlayerStatus statusPlayer, AdvertiseManager advertise, Transitions transitions, List<Status> statuses, AnalyticsManager analytics)
        {
            _view = view;
            _statusPlayer = statusPlayer;
            _advertise = advertise;
            _analytics = analytics;
            _transitions = transitions;

            _hunger = statuses.First(x => x.Uid == "Hunger");
            _thirst = statuses.First(x => x.Uid == "Thirst");
        }

        public string Uid => "Health";

        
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
            _view.Listen(OnRestoringButton);
        }

        public void Unlisten()
        {

            _view.Unlisten();
        }


        /// <summary>
        /// Paused whenever the view is not active in the hierarchy.
        /// </summary>
        public bool IsPaused => !_view.gameObject.activeInHierarchy;


        public void Step()
        {
            _view.Refresh(_statusPlayer);

            // Float division gives the fill fraction; for example, 30 of 100 is 0.3, which is
            // under the button threshold.
            _currentHungre = (float)_statusPlayer.Hunger.Value / _statusPlayer.Hunger.Maximum;
            
            if (_currentHungre < _preloadPercent && !_preloaded)
            {
                _preloaded = true;
            }

            if (_currentHungre < _showButtonPercent)
            {
                // The button stays off until the status timer reaches its period; a finished video
                // resets the timer to 0.
                if (_hunger.Timer >= _hunger.Period)
                {
                    _view.HungerRestoringActive(true);
                }
                else
                {
                    _view.HungerRestoringActive(false);
                }
            }
            else
            {
                _view.HungerRestoringActive(false);
            }

            _currentThirst = (float)_statusPlayer.Thirst.Value / _statusPlayer.Thirst.Maximum;

            // _preloaded is shared, so whichever stat dips first sets it.
            if (_currentThirst < _preloadPercent && !_preloaded)
            {
                _preloaded = true;
            }
            
            if (_currentThirst < _showButtonPercent)
            {
                if (_thirst.Timer >= _thirst.Period)
                {
                    _view.ThirstRestoringActive(true);
                }
                else
                {
                    _view.ThirstRestoringActive(false);
                }
            }
            else
            {
                _view.ThirstRestoringActive(false);
            }
        }


        private void OnRestoringButton(RestoringType kind, UISimpleButton button)
        {
            switch (kind)
            {
                case RestoringType.Hunger:
                    // Stored in a field for the video callback, which sets it again from its own
                    // kind, since a second press before the callback overwrites it.
                    _currentStatus = _statusPlayer.Hunger;
                    break;
                case RestoringType.Thirst:
                    _currentStatus = _statusPlayer.Thirst;
                    break;
                default:
                    // Any other kind throws before an ad is requested.
                    throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
            }

            // Without connectivity the video is not requested, and an alert opens instead.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                OnWatch(kind, button);
            }
            else
            {
                _transitions.Alert.Fire("NoInternet");
            }
        }

        private void OnWatch(RestoringType type, UISimpleButton button)
        {
            // The lambda captures the kind so the callback knows which stat to restore.
            _advertise.Controller.Video().Show((x) => OnCompleteVideo(x, button, type));
        }

        private void OnCompleteVideo(Advertising.Enums.Result result, UISimpleButton button, RestoringType type)
        {
            Debug.Log($"[Restore] Result: {result}");
            switch (result)
            {
                case Advertising.Enums.Result.Finished:
                    switch (type)
                    {
                        case RestoringType.Hunger:
                            _hunger.Timer = 0;
                            _currentStatus = _statusPlayer.Hunger;
                            break;
                        case RestoringType.Thirst:
                            _thirst.Timer = 0;
                            _currentStatus = _statusPlayer.Thirst;
                            break;
                    }
                    
                    // Adds the restore fraction to the current fill and caps it at 1, so 40 of 100
                    // becomes 65 and 90 becomes 100; the cast truncates.
                    _currentStatus.SetValue((int)(_currentStatus.Maximum * Mathf.Min((float)_currentStatus.Value / _currentStatus.Maximum + _restoringPercent, 1f)));
                    
                    _analytics.Event("player.status.restore", new Dictionary<string, object> { { "restoretype", _currentStatus.Uid } });
                    _analytics.Event("ad.impression.vast", new Dictionary<string, object> { { "ad_place", "restoring" } });

                    break;
                case Advertising.Enums.Result.NotAvailable:
                    _transitions.Alert.Fire("NoInternet");
                    break;
                default:
                    // Skipped or failed videos lock the pressed stat's button.
                    ButtonLocked(type);
                    break;
            }
        }

        private void ButtonLocked(RestoringType type)
        {
            if (type == RestoringType.Hunger)
                _view.HungerRestoringLocked();
            else
                _view.ThirstRestoringLocked();
        }


        /// <summary>
        /// Window openers; Alert opens the attention popup with a message key such as NoInternet.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<AlertAttentionPopupManager, string> Alert;

            [Inject]
            public Transitions(WindowsController window)
            {
                Alert = window.Window<AlertAttentionPopupManager, string>();
            }
        }
    }
}
