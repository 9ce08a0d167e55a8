/*
 * Runs the pause window. Show raises the pause signal and fills the view from the stored settings,
 * and Listen hooks view callbacks that write back into those settings. Closing logs how long the
 * window was open, saves the settings, clears the pause signal and fires the back signal. Hiding
 * also hides the advertising banner.
 */
using System;
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Advertising;
using Advertising.Enums;
using DG.Tweening;
using Other;
using Setting.Models;
using Survival.Views;
using Zenject;
using Result = Advertising.Enums.Result;
using Sequence = DG.Tweening.Sequence;

namespace Survival.Windows
{
    public class PauseManager : AbstractWindowManager
    {
        private readonly UIPauseView _view;
        private readonly OnBack _onBack;
        private readonly GameSettings _settings;
        private readonly Installers.Pause _onPause;
        private readonly AnalyticsManager _analytics;
        private readonly AdvertiseManager _advertise;
        /// <summary>
        /// Raised by one on each Show call for the life of this instance.
        /// </summary>
        private int _openCount = 0;
        private DateTime _openTime;
        private Tween _bannerWait = null;

        public PauseManager
        (
            UIPauseView view,
            OnBack onBack,
            GameSettings settings,
            Installers.Pause onPause,
            AnalyticsManager analytics,
            AdvertiseManager advertise
        ) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _settings = settings;
            _onPause = onPause;
            _analytics = analytics;
            _advertise = advertise;
        }

        public override void Show()
        {
            _openCount++;
            _onPause.Fire(true);

            // The view shows sensitivity offset by 0.5 from its stored value, so a stored 0.8 is
            // shown as 0.3. OnSensitivity adds the 0.5 back when the view reports a value.
            float shift = _settings.Sensitivity - 0.5f;

            _view.SetVibration(_settings.Vibration);
            _view.SetGraphics(_settings.Graphics);
            _view.SetSensivity(shift);
            _view.SetVolume(_settings.Volume);

            base.Show();
        }

        private void OnSeeAdvFullScreen()
        {
            _analytics.Event("ad.impression.interstitial", new Dictionary<string, object>()
            {
                { "ad_place", "settings" },
            });
        }

        public override void Hide(Action onComplete)
        {
            // The banner is hidden on every hide, before the base hide runs.
            _advertise.Controller.Banner().Hide();
            base.Hide(onComplete);
        }

        public override void Listen()
        {
            // OnClose measures the time the window stayed open from this moment.
            _openTime = DateTime.Now;
            _view.Listen(OnClose, OnVolume, OnSensitivity, OnLanguage, OnVibrate, OnGraphics);
        }

        private void OnGraphics()
        {
            // The value returned by the settings call is what the view is then set to show.
            _view.SetGraphics(_settings.SetGraphics());
        }

        private void OnVibrate()
        {
            _view.SetVibration(_settings.SetVibration());
        }

        private void OnClose()
        {
            // The open duration in seconds is rounded by TimeManager before it is logged.
            string time = TimeManager.RoundTime((DateTime.Now - _openTime).TotalSeconds);

            _analytics.Event("window.look.pause", new Dictionary<string, object>()
            {
                { "Time", time },
            });

            // Settings are saved before the pause signal is cleared and the back signal fires.
            _settings.Save();
            _onPause.Fire(false);
            _onBack.Fire();
        }

        private void OnLanguage()
        {
            _settings.NextLanguage();
        }

        private void OnSensitivity(float value)
        {
            _settings.Sensitivity = value + 0.5f;
        }

        private void OnVolume(float value)
        {
            _settings.Volume = value;
        }

        private void ShowCallBack(Result result)
        {
            UnityEngine.Debug.Log("Interstitial show result=" + result);
            // An interstitial impression is logged only when the show result is Done.
            if (result == Result.Done)
            {
                OnSeeAdvFullScreen();
            }
        }
    }
}
