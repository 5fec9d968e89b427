/*
 * Drives Google Mobile Ads banner and interstitial ads, using the same level and cooldown gate as
 * the Unity Ads manager and the shared LastAdsShowTime on GameEngine. The constructor loads a
 * bottom banner, hides it at once, then preloads the first interstitial. Each time an interstitial
 * closes, the handler destroys it and loads a fresh one, so the next ShowInterstitialAd call has a
 * new instance to show.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMobManager
{
    private BannerView bannerView;
    private InterstitialAd interstitialView;
    private GameEngine gameEngine;
    private const string BANNER_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
    private const string INTERSTITIAL_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public bool ForceShowInterstitialAd = false;

    public AdMobManager(GameEngine gameEngine)
    {
        this.gameEngine = gameEngine;

        InitBannerAd();
        // The banner is requested before it is hidden, so ShowBannerAd can later reveal it with
        // only a Show call.
        HideBannerAd();
        RecycleInterstitialAd();
    }

    private void InitBannerAd()
    {
        bannerView = new BannerView(BANNER_AD_UNIT_ID, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        bannerView.LoadAd(request);
    }

    private void RecycleInterstitialAd()
    {
        // clean up interstitial before using it
        if (interstitialView != null)
        {
            // The handler is detached before Destroy so the discarded instance no longer routes
            // AdClosed into this manager.
            interstitialView.AdClosed -= HandleInterstitialClosed;
            interstitialView.Destroy();
        }

        interstitialView = new InterstitialAd(INTERSTITIAL_AD_UNIT_ID);
        interstitialView.AdClosed += HandleInterstitialClosed;
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        interstitialView.LoadAd(request);
    }

    public void ShowBannerAd()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void HideBannerAd()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    private bool IsInterstitialAdAllowed()
    {
        int openedLevel = gameEngine.OpenedLevel;
        DateTime lastAdsShowTime = gameEngine.LastAdsShowTime.AddSeconds(GameEngine.InterstitialAdCooldown);
        DateTime currentTime = gameEngine.CurrentTime.Value;

        bool enoughLevels = openedLevel > GameEngine.InterstitialAdMinLevel;
        bool enoughTimePassed = currentTime > lastAdsShowTime;
        return ForceShowInterstitialAd || (enoughLevels && enoughTimePassed);
    }

    private bool DisplayInterstitialAd()
    {
        // Returns false while the interstitial has not finished loading, which leaves the cooldown
        // and force flag untouched.
        if (interstitialView.IsLoaded())
        {
            interstitialView.Show();
            return true;
        }
        return false;
    }

    public void ShowInterstitialAd()
    {
        if (!IsInterstitialAdAllowed())
        {
            return;
        }
        if (DisplayInterstitialAd())
        {
            gameEngine.LastAdsShowTime = gameEngine.CurrentTime.Value;
            ForceShowInterstitialAd = false;
        }
    }

    /// <summary>
    /// Each close replaces the ad object, so in this class an InterstitialAd instance is shown at
    /// most once.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        RecycleInterstitialAd();
    }
}
