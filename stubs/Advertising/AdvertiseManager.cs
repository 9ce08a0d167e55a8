// Stand-in for the ad SDK's entry point: AdvertiseManager.Controller.Video() / Interstitial() /
// Banner(). No ads exist here: a video or interstitial "plays" at once and answers Success while
// Application.internetReachability is reachable, Failed when it is not; banners only log.
using System;
using Advertising.Enums;
using UnityEngine;

namespace Advertising
{
    public class AdvertiseManager
    {
        public AdvertiseController Controller { get; } = new AdvertiseController();
    }

    public class AdvertiseController
    {
        private readonly FullScreenAd _video = new FullScreenAd("video");
        private readonly FullScreenAd _interstitial = new FullScreenAd("interstitial");
        private readonly BannerAd _banner = new BannerAd();

        public FullScreenAd Video() => _video;

        public FullScreenAd Interstitial() => _interstitial;

        public BannerAd Banner() => _banner;
    }

    public class FullScreenAd
    {
        private readonly string _kind;

        public FullScreenAd(string kind)
        {
            _kind = kind;
        }

        /// <summary>An ad can be shown while the device is online.</summary>
        public bool IsReady()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public void Show(Action<Result> onComplete)
        {
            var result = IsReady() ? Result.Success : Result.Failed;
            Debug.Log("[Ads] " + _kind + " shown: " + (result == Result.Success ? "Success" : "Failed"));
            onComplete?.Invoke(result);
        }
    }

    public class BannerAd
    {
        public void Show(BannerPosition position, int refreshSeconds)
        {
            Debug.Log("[Ads] banner shown at " + position + " (refresh " + refreshSeconds + " s)");
        }

        public void Hide()
        {
            Debug.Log("[Ads] banner hidden");
        }
    }
}
