// Stand-in for the Google Mobile Ads (AdMob) plugin, namespace GoogleMobileAds.Api: banners and
// interstitials with their ad requests. No ad network is asked: an ad counts as loaded once
// LoadAd is called, and what is loaded, shown, hidden and destroyed is written to
// GoogleMobileAds.StandIn.AdMobHost, where a test reads it and closes the interstitial on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.StandIn;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        internal readonly int Width, Height;
        private AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize Banner = new AdSize(320, 50);
    }

    public class AdRequest
    {
        internal readonly List<string> TestDevices;
        private AdRequest(List<string> testDevices) { TestDevices = testDevices; }

        public class Builder
        {
            private readonly List<string> testDevices = new List<string>();
            public Builder AddTestDevice(string deviceId) { testDevices.Add(deviceId); return this; }
            public AdRequest Build() { return new AdRequest(testDevices.ToList()); }
        }
    }

    public class BannerView
    {
        internal readonly string AdUnitId;
        internal bool Loaded, Hidden, Destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            AdMobHost.Banners.Add(this);
        }

        public void LoadAd(AdRequest request) { if (!Destroyed) { Loaded = true; AdMobHost.Log.Add("banner " + AdUnitId + " loaded"); } }
        public void Show() { if (!Destroyed) { Hidden = false; AdMobHost.Log.Add("banner " + AdUnitId + " shown"); } }
        public void Hide() { if (!Destroyed) { Hidden = true; AdMobHost.Log.Add("banner " + AdUnitId + " hidden"); } }
        public void Destroy() { Destroyed = true; AdMobHost.Log.Add("banner " + AdUnitId + " destroyed"); }
    }

    public class InterstitialAd
    {
        internal readonly string AdUnitId;
        internal bool Loaded, Showing, Destroyed;

        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
            AdMobHost.Interstitials.Add(this);
        }

        public void LoadAd(AdRequest request) { if (!Destroyed) { Loaded = true; AdMobHost.Log.Add("interstitial " + AdUnitId + " loaded"); } }

        public bool IsLoaded() { return Loaded && !Destroyed; }

        // An interstitial is shown once: it is no longer loaded after it shows.
        public void Show()
        {
            if (!IsLoaded() || Showing) return;
            Loaded = false;
            Showing = true;
            AdMobHost.Log.Add("interstitial " + AdUnitId + " shown");
        }

        public void Destroy()
        {
            Destroyed = true;
            Showing = false;
            AdMobHost.Log.Add("interstitial " + AdUnitId + " destroyed");
        }

        internal void Close()
        {
            Showing = false;
            AdMobHost.Log.Add("interstitial " + AdUnitId + " closed");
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

        /// <summary>What happened, in order, e.g. "banner UNIT loaded", "interstitial UNIT shown", "interstitial UNIT closed".</summary>
        public static readonly List<string> Log = new List<string>();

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

        public static void Reset() { Banners.Clear(); Interstitials.Clear(); Log.Clear(); }
    }
}
