// Stand-in for the AdMob SDK (GoogleMobileAds.Api): no network here, so every ad load reports failure.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public enum AdPosition { Bottom, Center }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        /// <summary>The request cannot reach the ad network: the load fails.</summary>
        public void LoadAd(AdRequest request)
        {
            // Raises the failure event synchronously, inside LoadAd; the real SDK reports the
            // outcome later, once its network request completes.
            if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, EventArgs.Empty);
        }

        public void Show() { }
        public void Hide() { }
        public void Destroy() { }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        /// <summary>The request cannot reach the ad network: the load fails.</summary>
        public void LoadAd(AdRequest request)
        {
            if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, EventArgs.Empty);
        }

        /// <summary>
        /// Always false, whereas the SDK returns true after a successful load.
        /// </summary>
        public bool IsLoaded() { return false; }
        public void Show() { }
        public void Destroy() { }
    }
}
