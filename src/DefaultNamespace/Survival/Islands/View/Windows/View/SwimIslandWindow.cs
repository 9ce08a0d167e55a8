/*
 * Shows the swim countdown and lets the player skip it by watching a rewarded video or by paying
 * 10 dublons. SetTxtParameters stores an absolute end time on Unity's Time.time clock. Update
 * redraws the remaining time and distance every frame and closes the window when time runs out,
 * while Pause and Resume shift the end time by the paused span. Close runs the callback given to
 * Listen, hides the object and drops the button listener, whether it is reached by timeout,
 * payment or a successful video.
 */
using System;
using Acme.Analytics;
using Acme.Gui;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Advertising;
using Advertising.Enums;
using I2.Loc;
using Other;
using Quests;
using Save.Models;
using Survival.Controllers;
using Survival.Widgets.UI.Button;
using Survival.Windows;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    public class SwimIslandWindow : MonoBehaviour
    {
        [Inject] private LocalizationManager _localization;
        [Inject] private AdvertiseManager _advertise;
        [Inject] private AnalyticsManager _analytics;
        [Inject] private Boat _boat;
        [Inject] private TutorialManager _tutorial;
        [Inject] private PlayerManager _player;
        [Inject] private Transitions _transitions;

        [SerializeField] private UISimpleButton _video;
        [SerializeField] private Text _distance;
        [SerializeField] private Text _time;
        [SerializeField] private GameObject _accelerationForVideo;
        [SerializeField] private GameObject _accelerationForOneCoin;

        private Action _onClose;
        /// <summary>
        /// End of the swim in Time.time seconds, not a duration.
        /// </summary>
        private float _timeSwim;
        private float _pauseTime;

        [Inject] private TutorialManager _tutorialManager;


        public void SetTxtParameters(float dist, int startTime)
        {
            // For example, startTime 120 at Time.time 30 gives an end of 150.
            _timeSwim = startTime + Time.time;
        }

        private void Update()
        {
            _accelerationForVideo.SetActive(!IsSwimForMoney());
            _accelerationForOneCoin.SetActive(IsSwimForMoney());
            
            // Truncates to whole seconds, so 125.7 remaining becomes 125 and is shown as 02:05.
            int actTime = (int)(_timeSwim - Time.time);
            
            // Reaching zero closes the window from Update, which also fires the onClose callback.
            if (actTime <= 0)
            {
                Close();
                return;
            }

            int minutes = actTime / 60;
            int seconds = actTime % 60;
            
            _time.text = minutes.ToString("D2") + ":" + seconds.ToString("D2");

            // Distance left is boat speed times the remaining whole seconds, shown with two
            // decimals plus the localized metre suffix.
            float distance = _boat.Speed * actTime;
            _distance.text = distance.ToString("F2") + _localization.Get("Distance", "Metre");
        }

        private bool TutorDone()
        {
            // A missing tutorial record counts as not done.
            return _tutorialManager.GetJson() != null && _tutorialManager.GetJson().IsTutorialDone;
        }

        public void Pause()
        {
            _pauseTime = Time.time;
        }

        public void Resume()
        {
            // Adds the paused span to the end time: paused at 100, resumed at 130, an end of 200
            // becomes 230.
            _timeSwim = Time.time - _pauseTime + _timeSwim;
        }

        private void Start()
        {
            transform.parent = FindObjectOfType<UIHudController>().transform;
        }

        private bool IsSwimForMoney()
        {
            // Coin mode applies when no video is ready and the player holds at least 10 dublons.
            // It also applies whenever the tutorial is unfinished, whatever the balance.
            return (!_advertise.Controller.Video().IsReady() && _player.GetPlayerJson().Dublon >= 10)  || !TutorDone() ;
        }

        public void Listen(Action onClose)
        {
            _onClose = onClose;
            _video.Listen(OnVideo);
        }

        private void OnVideo()
        {
            if (IsSwimForMoney())
            {
                // During the tutorial, coin mode applies even below 10 dublons. The balance is
                // raised to 10 first, so the deduction below leaves it at 0 rather than negative.
                if (!TutorDone() && _player.GetPlayerJson().Dublon < 10)
                {
                    _player.GetPlayerJson().Dublon = 10;
                }
                
                
                _analytics.Event("coin.button.click");
                _player.GetPlayerJson().Dublon -= 10;
                Close();
            }
            else
                _advertise.Controller.Video().Show(OnComleteVideo);
        }

        private void OnComleteVideo(Result result)
        {
            // No connection opens the no-internet alert, then falls through to the non-success
            // return.
            if (result == Result.NotConnected)
                _transitions.NoInternet.Fire("NoInternet");
            if (result != Result.Success)
                return;

            OnComplete("vast");
        }

        private void OnComleteFullScreen()
        {
        }

        private void Close()
        {
            if (_onClose != null)
            {
                _onClose();
            }

            // Cleared after the call so later Close calls do not invoke the callback again.
            _onClose = null;
            gameObject.SetActive(false);
            Unlisten();
        }

        private void OnComplete(string advType)
        {
            if (_analytics != null)
            {
                _analytics.Event("travel.fast");
                _analytics.Event("ad.impression." + advType, new () { { "ad_place", "travel" } });
            }


            Close();
        }

        public void Unlisten()
        {
            _onClose = null;
            
            if (_video != null)
                _video.Unlisten();
        }

        public class Transitions
        {
            public readonly OpenSignal<global::Survival.Windows.AlertAttentionPopupManager, string> NoInternet;

            public Transitions(WindowsController window)
            {
                NoInternet = window.Window<global::Survival.Windows.AlertAttentionPopupManager, string>();
            }
        }
    }
}
