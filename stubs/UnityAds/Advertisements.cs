// Stand-in for the Unity Ads plugin, namespace UnityEngine.Advertisements: Advertisement,
// ShowOptions and ShowResult. No ad network is asked. Ads are supported on the phone platforms
// (Android, iPhone; set with UnityEngine.StandIn.Player.Platform), ready once initialized, and a
// shown ad ends at once with the result the host or a test chose in
// UnityEngine.Advertisements.StandIn.UnityAdsHost (a fully watched video by default).
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements.StandIn;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode)
        {
            if (!isSupported) return;
            UnityAdsHost.GameId = appId;
        }

        public static bool isReady() { return isSupported && UnityAdsHost.GameId != null && UnityAdsHost.Available; }

        public static void Show(string zoneId, ShowOptions options = null)
        {
            var result = ShowResult.Failed;
            if (isReady())
            {
                UnityAdsHost.Shown.Add(zoneId);
                result = UnityAdsHost.Result;
            }
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}

namespace UnityEngine.Advertisements.StandIn
{
    /// <summary>The ad network's side, for the host and tests.</summary>
    public static class UnityAdsHost
    {
        /// <summary>The game id passed to Advertisement.Initialize (null until then).</summary>
        public static string GameId { get; internal set; }

        /// <summary>Whether the network has an ad to show; true unless a test says otherwise.</summary>
        public static bool Available { get; set; } = true;

        /// <summary>How the player ends each shown ad: Finished (watched to the end) unless a test says otherwise.</summary>
        public static ShowResult Result { get; set; } = ShowResult.Finished;

        /// <summary>The zones of the ads shown, in order.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static void Reset()
        {
            GameId = null;
            Available = true;
            Result = ShowResult.Finished;
            Shown.Clear();
            Advertisement.allowPrecache = false;
        }
    }
}
