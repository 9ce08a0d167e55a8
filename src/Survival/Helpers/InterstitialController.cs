using System.Collections.Generic;
using Acme.Analytics;
using Advertising;
using Advertising.Enums;
using UnityEngine;

namespace Survival.Helpers
{
    /// <summary>
    /// The game's interstitial rule: windows ask for one when they close, and one is asked for only
    /// at least Interval seconds after the game started or the last one was asked for.
    /// </summary>
    public class InterstitialController
    {
        private const float Interval = 120f;

        private readonly AdvertiseManager _advertise;
        private readonly AnalyticsManager _analytics;
        private float _lastShow;

        public InterstitialController(AdvertiseManager advertise, AnalyticsManager analytics)
        {
            _advertise = advertise;
            _analytics = analytics;
            _lastShow = Time.realtimeSinceStartup;
        }

        public void Show()
        {
            if (Time.realtimeSinceStartup - _lastShow < Interval)
                return;

            _lastShow = Time.realtimeSinceStartup;
            _advertise.Controller.Interstitial().Show(result =>
            {
                if (result == Result.Success)
                {
                    _analytics.Event("ad.impression.interstitial",
                        new Dictionary<string, object> {{"ad_place", "window.close"}});
                }
            });
        }
    }
}
