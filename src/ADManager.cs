/*
 * Wraps Unity Ads for two uses: a rewarded video that pays coins and shows a popup, and
 * interstitial ads gated by level progress and a cooldown kept on the GameEngine. The constructor
 * initializes the ad SDK. ShowVideoAdWithReward creates the popup before showing the video, so the
 * result callback only has to reveal it. ShowInterstitialAd checks the gate and shows an ad if one
 * is ready; after a show it records the time and clears the force flag.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;




public class AdManager
{
    private GameEngine gameEngine;
    private VideoBannerRewardPopUp videoBannerRewardPopUp;
    /// <summary>
    /// When true, the next interstitial skips the level and cooldown checks; it is reset only after
    /// an ad has actually been shown.
    /// </summary>
    public bool ForceShowInterstitialAd = false;

    const string GameId = "YOUR_UNITY_ADS_GAME_ID";
    const string RewardPopUpName = "VideoBannerRewardPopUp";
    /// <summary>
    /// Coins granted per finished rewarded video; the same value is passed to the popup so the
    /// shown and granted amounts match.
    /// </summary>
    private int VideoAdMoneyReward = 5;

    public AdManager(GameEngine gameEngine)
    {
        this.gameEngine = gameEngine;

        InitAd();
    }

    private void InitAd()
    {
        if (Advertisement.isSupported)
        {
            Debug.Log("WTF!");
            Advertisement.allowPrecache = true;
            Advertisement.Initialize(GameId, false);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    public bool IsAdReady()
    {
        return Advertisement.isReady();
    }

    private void ShowRewardPopUp()
    {
        if (videoBannerRewardPopUp != null)
        {
            videoBannerRewardPopUp.Show();
            Singleton<SoundManager>.Instance.PlayDoorsOpenSound();
        }
    }

    private void CreateRewardPopUp()
    {
        // If an object with the popup name already exists, the method returns without setting
        // videoBannerRewardPopUp. The field then keeps its earlier value, which is null on a fresh
        // manager, and in that case ShowRewardPopUp does nothing.
        if (GameObject.Find(RewardPopUpName) != null)
        {
            return;
        }
        GameObject popUp =  (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/VideoBannerRewardPopUp"));
        popUp.name = RewardPopUpName;
        videoBannerRewardPopUp = popUp.GetComponent<VideoBannerRewardPopUp>();
        videoBannerRewardPopUp.SetReward(VideoAdMoneyReward);
    }

    public void ShowVideoAdWithReward()
    {
        CreateRewardPopUp();
        Advertisement.Show("rewardedVideoZone", new ShowOptions()
                {
            pause = true,
            resultCallback = result =>
            {
                // Only the Finished result pays out and shows the popup; skipped or failed videos
                // give nothing.
                if (result == ShowResult.Finished)
                {
                    gameEngine.Money.Give(VideoAdMoneyReward);
                    ShowRewardPopUp();
                }
            }
        });
    }

    private bool IsInterstitialAdAllowed()
    {
        int openedLevel = gameEngine.OpenedLevel;
        // Example: with the last show at 12:00:00 and a cooldown of 120 seconds, an ad is allowed
        // only once CurrentTime is strictly after 12:02:00.
        DateTime lastAdsShowTime = gameEngine.LastAdsShowTime.AddSeconds(GameEngine.InterstitialAdCooldown);
        DateTime currentTime = gameEngine.CurrentTime.Value;

        // Strict comparison: OpenedLevel must exceed the minimum, not just equal it.
        bool enoughLevels = openedLevel > GameEngine.InterstitialAdMinLevel;
        bool enoughTimePassed = currentTime > lastAdsShowTime;
        return ForceShowInterstitialAd || (enoughLevels && enoughTimePassed);
    }

    private bool DisplayInterstitialAd()
    {
        if (IsAdReady())
        {
            Advertisement.Show("defaultVideoAndPictureZone");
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
            // The timestamp changes only when Show was actually called, so an ad that was not
            // ready does not restart the cooldown.
            gameEngine.LastAdsShowTime = gameEngine.CurrentTime.Value;
            ForceShowInterstitialAd = false;
        }
    }
}
