// Stand-in for the Google Mobile Ads (AdMob) plugin, namespace GoogleMobileAds.Api: banners and
// interstitials with their ad requests. No ad network is asked: an ad counts as loaded once
// LoadAd is called, and the ads made are kept in GoogleMobileAds.StandIn.AdMobHost, where a test
// reads whether a banner is on screen or an interstitial loaded or showing, and closes the one on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.StandIn;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        private AdSize() { }
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        internal bool Loaded, Hidden, Destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { AdMobHost.Banners.Add(this); }

        public void LoadAd(AdRequest request) { if (!Destroyed) Loaded = true; }
        public void Show() { if (!Destroyed) Hidden = false; }
        public void Hide() { if (!Destroyed) Hidden = true; }
        public void Destroy() { Destroyed = true; }
    }

    public class InterstitialAd
    {
        internal bool Loaded, Showing, Destroyed;

        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId) { AdMobHost.Interstitials.Add(this); }

        public void LoadAd(AdRequest request) { if (!Destroyed) Loaded = true; }

        public bool IsLoaded() { return Loaded && !Destroyed; }

        // An interstitial is shown once: it is no longer loaded after it shows.
        public void Show()
        {
            if (!IsLoaded() || Showing) return;
            Loaded = false;
            Showing = true;
        }

        public void Destroy()
        {
            Destroyed = true;
            Showing = false;
        }

        internal void Close()
        {
            Showing = false;
            var handler = AdClosed;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}

namespace GoogleMobileAds.StandIn
{
    using GoogleMobileAds.Api;

    /// <summary>The device's side of the ads, for the host and tests.</summary>
    public static class AdMobHost
    {
        internal static readonly List<BannerView> Banners = new List<BannerView>();
        internal static readonly List<InterstitialAd> Interstitials = new List<InterstitialAd>();

        /// <summary>Whether a loaded banner is on screen.</summary>
        public static bool BannerVisible { get { return Banners.Any(b => b.Loaded && !b.Hidden && !b.Destroyed); } }

        /// <summary>Whether an interstitial covers the screen.</summary>
        public static bool InterstitialShowing { get { return Interstitials.Any(i => i.Showing); } }

        /// <summary>Whether an interstitial is loaded and ready to show.</summary>
        public static bool InterstitialLoaded { get { return Interstitials.Any(i => i.IsLoaded()); } }

        /// <summary>Test only: the player closes the interstitial on screen, which raises its AdClosed. Says whether one was showing.</summary>
        public static bool CloseInterstitial()
        {
            var ad = Interstitials.FirstOrDefault(i => i.Showing);
            if (ad == null) return false;
            ad.Close();
            return true;
        }

        public static void Reset() { Banners.Clear(); Interstitials.Clear(); }
    }
}
