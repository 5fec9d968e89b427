/*
 * Drives the world map scene. On Start it plays the first-load cloud intro, decides where the
 * camera looks, attaches the storyline tutorial for the current phase, and may offer the
 * mini-games or rate popup. It then handles the map's buttons and location clicks. Most clicks go
 * through the quest manager and open one of several popups, and quest popups chain one after
 * another through ShowActiveQuest with a delay tied to the outgoing popup's AnimationTime. Static
 * fields survive scene reloads, so the intro flag and the level count from the previous visit
 * carry across map visits within one session.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class MapView : BaseView
{

    public Camera UICamera;
    public CameraDirector CameraDirector;
    public LocationPopup LocationPopup;
    public LockedLocationPopup LockedLocationPopUp;
    public Popup LockedHousePopup;
    public QuestRewardPopup QuestRewardPopup;
    public QuestWaitingPopup QuestWaitingPopup;
    public Popup MiniGamesPopup;
    public QuestPopup QuestPopup;
    public Popup ExitPopup;
    public ShopPopUp ShopPopUp;
    public SettingsPopup SettingsPopup;
    public Popup ComingSoonPopup;
    public Popup FBMessagesPopup;
    public Popup FBHelpPopup;
    public RatePopup RatePopup;

    /// <summary>
    /// HighlightQuests indexes this array by location number, (OpenedLevel - 1) / 15, so the order
    /// of entries matters.
    /// </summary>
    public LocationPreview[] Locations;

    private List<PopupBehaviour> popups;
    private LocationPreview highlightedLocation;
    /// <summary>
    /// Set by HighlightQuests when it has already aimed the camera; Start then skips restoring the
    /// last camera position.
    /// </summary>
    private bool cameraDirected;

    public GameObject Preloader;

    /// <summary>
    /// The y coordinate BackToHome moves the camera to.
    /// </summary>
    private const float HomePosition = 0f;



    /// <summary>
    /// Static, so it is true only for the first map load in the process.
    /// </summary>
    private static bool isFirstLoad = true;
    /// <summary>
    /// Open level count seen at the previous map Start, used to detect a level passed since then.
    /// </summary>
    private static int openLevelsOnLastVisit;

    void Awake()
    {
        // The first map load keeps its shop popup across scene loads and stores it in GameEngine.
        // Every later load destroys its own copy, which is why shop clicks go through
        // GameEngine.CoinShopPopup rather than the ShopPopUp field.
        if (Singleton<GameEngine>.Instance.CoinShopPopup == null)
        {
            DontDestroyOnLoad(ShopPopUp.gameObject);
            Singleton<GameEngine>.Instance.CoinShopPopup = ShopPopUp;
        }
        else
        {
            Destroy(ShopPopUp.gameObject);
        }
    }

    protected override void Start()
    {
        base.Start();

        // A level passed since the last map visit in this session may ask for a rating.
        bool levelPassed = !isFirstLoad && gameEngine.OpenLevelsRaw > openLevelsOnLastVisit;
        // Recorded only after levelPassed is computed. For example, with 7 open levels last visit
        // and 8 now, levelPassed is true once, and the next visit compares against 8.
        openLevelsOnLastVisit = gameEngine.OpenLevelsRaw;

        // The clouds wait 1 s and then slide apart over 0.6 s, and the cloud sound fires at the
        // same moment. This runs once per session.
        if (isFirstLoad)
        {
            Preloader.SetActive(true);
            GameObject upperCloud = Preloader.transform.Find("upper").gameObject;
            GameObject lowerCloud = Preloader.transform.Find("lower").gameObject;
            LeanTween.moveLocalX(upperCloud, 5f, 0.6f).setEase(LeanTweenType.easeInOutQuad).setDelay(1f);
            LeanTween.moveLocalX(lowerCloud, -5f, 0.6f).setEase(LeanTweenType.easeInOutQuad).setDelay(1f);
            LeanTween.delayedCall(1f, Singleton<SoundManager>.Instance.PlayCloudTransitionSound);
            isFirstLoad = false;
        }
        else
        {
            Preloader.SetActive(false);
        }

        Singleton<SoundManager>.Instance.PlayMapMusic();

        popups = new List<PopupBehaviour>
        {
            LockedHousePopup,
            SettingsPopup,
            ExitPopup
        };

        // Must run before the cameraDirected check below, because it may already have pointed the
        // camera at a quest location.
        HighlightQuests();
        EnableTutorials();
        TutorialController tutorial = GetComponent<TutorialController>();
        // An unfinished tutorial suppresses camera recovery, the mini-games popup and the rate
        // popup, so none of them covers its instructions.
        bool tutorialInProgress = tutorial && !tutorial.IsComplete;

        if (!cameraDirected && !tutorialInProgress)
        {
            CameraDirector.RecoverLastPosition();
        }

        if (gameEngine.miniGamesManager.isMinigamesOpened)
        {
            // Cleared even when a tutorial suppresses the popup, so it reopens at most once per
            // return to the map.
            gameEngine.miniGamesManager.isMinigamesOpened = false;
            if (!tutorialInProgress)
            {
                MiniGamesPopup.Show();
            }
        }

        // For example, if ShowInLevels contains 5 and OpenLevelsRaw has just risen to 6, index 5
        // is found and the popup shows. Once IsRated is true it never shows again.
        if (levelPassed && !tutorialInProgress && !gameEngine.IsRated && Array.IndexOf(RatePopup.ShowInLevels, gameEngine.OpenLevelsRaw - 1) >= 0)
        {
            RatePopup.Show();
        }

        gameEngine.AdManager.HideBannerAd();
        gameEngine.AdManager.ShowInterstitialAd();
    }

    /// <summary>
    /// Phases without a case here, such as WheelIntro, WheelInner and InnIntro, attach no tutorial
    /// on the map.
    /// </summary>
    private void EnableTutorials()
    {
        StoryLine phase = gameEngine.StoryLinePhase;

        switch (phase)
        {
            case StoryLine.NewLocation:
                // The NewLocation tutorial applies only at opened level 16. If that quest is
                // already rewarded, the phase moves forward one step instead of attaching the
                // tutorial.
                if (Singleton<GameEngine>.Instance.OpenedLevel == 16)
                {
                    var questStatus = gameEngine.questManager.GetQuestStatus(QuestsHelper.OPEN_LOCATION2_PART2);

                    if (questStatus != QuestStatus.Rewarded)
                    {
                        StoryLineTutorials.AttachTutorial(gameObject, phase);
                    }
                    else
                    {
                        gameEngine.StoryLinePhase++;
                    }
                }

                break;

            case StoryLine.LastLevel:
                // Attaches only once the open level count exceeds the number of levels in this
                // version.
                if (Singleton<GameEngine>.Instance.OpenLevelsRaw > GameEngine.NumberOfLevelsInCurrentVersion)
                {
                    StoryLineTutorials.AttachTutorial(gameObject, phase);
                }

                break;
			case StoryLine.Intro:
			case StoryLine.WheelMap:
			case StoryLine.WheelMapFinal:
			case StoryLine.InnMap:
			case StoryLine.InnMapFinal:
                StoryLineTutorials.AttachTutorial(gameObject, phase);
                break;
        }
    }


    /// <summary>
    /// For a Completed active quest it aims the camera at the quest's location and turns on its
    /// highlight. For an Available one it only aims the camera. Any other status, or no active
    /// quest, leaves the camera to Start.
    /// </summary>
    private void HighlightQuests()
    {
        QuestManager questMan = gameEngine.questManager;

        Quest availableQuest = questMan.ActiveQuest;

        if (availableQuest != null)
        {
            QuestStatus questStatus = questMan.GetQuestStatus(availableQuest.ID);
            // Fifteen levels per location: level 15 gives 14 / 15 = 0, and level 16 gives 15 / 15
            // = 1.
            int currentLocationId = (gameEngine.OpenedLevel - 1) / 15;

            if (questStatus == QuestStatus.Completed)
            {
                highlightedLocation = Locations[currentLocationId];
                CameraDirector.LookAt(highlightedLocation.gameObject);
                cameraDirected = true;

                GameObject highlight = highlightedLocation.Highlight;
                highlight.SetActive(true);
            }
            else if (questStatus == QuestStatus.Available)
            {
                CameraDirector.LookAt(Locations[currentLocationId].gameObject);
                cameraDirected = true;
            }
        }
    }

    public void OnSettingsClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();
        SettingsPopup.Show();
    }

    /// <summary>
    /// Restarts an existing IntroTutorial. Otherwise it adds a new one and makes no BeginTutorial
    /// call here.
    /// </summary>
    public void StartStorylineTutorial()
    {
        IntroTutorial introTutorial = gameObject.GetComponent<IntroTutorial>();
        if (introTutorial)
        {
            introTutorial.BeginTutorial();
        }
        else
        {
            gameObject.AddComponent<IntroTutorial>();
        }
    }

    public void BackToHome()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();
        // Keeps the camera's x and moves only y to HomePosition.
        Vector3 curPos = CameraDirector.transform.position;
		curPos.y = HomePosition;
		CameraDirector.SetPosition (new Vector2 (curPos.x, curPos.y));
    }

    private void OpenLocation(GameObject view)
    {
        LocationPopup.View = view;
        LocationPopup.Show();
    }

    public void OnLocationPlaceholderClick()
    {
        ComingSoonPopup.Show();
    }

    public void OnLocationClick(EventData data)
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        LocationPreview location = data.EventObject.GetComponent<LocationPreview>();
        string unlockQuestId = location.UnlockQuestId;
        var questManager = gameEngine.questManager;

        // The location is treated as open when its unlock quest id is empty or that quest has been
        // rewarded.
        if (unlockQuestId.Equals(string.Empty) || questManager.IsQuestRewarded(unlockQuestId))
        {
            OpenLocation(location.LocationView);
        }
        else if (location.Equals(highlightedLocation))
        {
            // Clicking the highlighted locked location opens the quest flow instead of the lock
            // popup. The highlight then fades over 0.25 s and is deactivated, and clearing
            // highlightedLocation sends later clicks to the locked branch.
            ShowActiveQuest();

            highlightedLocation = null;
            LeanTween.alpha(location.Highlight, 0f, 0.25f).setOnComplete(() => { location.Highlight.SetActive(false); });
        }
        else
        {
            // The coming-soon popup appears only when the opened level is the last one in this
            // version. Before that, a ComingSoon location shows the ordinary locked popup.
            if (location.UnlockQuestId.Equals("ComingSoon") && gameEngine.OpenedLevel == GameEngine.NumberOfLevelsInCurrentVersion)
            {
                ComingSoonPopup.Show();
            }
            else
            {
                LockedLocationPopUp.QuestId = unlockQuestId;
                // Looks up the location's display name under the key "Location." followed by
                // LocationNameId.
                LockedLocationPopUp.LocationName = Strings.Get("Location." + location.LocationNameId);
                LockedLocationPopUp.Show();
            }
        }
    }

    public void OnQuestClick(EventData data)
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        QuestPreview questPreview = data.EventObject.GetComponent<QuestPreview>();
        string questId = questPreview.QuestId;

        QuestPopup.QuestId = questId;
        QuestPopup.Show();
    }

    public void OpenLevel(EventData data)
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        // A tag of "3" loads "Stage3Scene".
        string levelName = "Stage" + data.Tag + "Scene";
        Singleton<SceneManager>.Instance.Load(levelName);
    }

    public void HideLocationPopup()
    {
        LocationPopup.Hide();
    }

    public void OnMiniGamesClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        // Compares StoryLine values, so this depends on the enum's declaration order.
        if (gameEngine.StoryLinePhase >= StoryLine.InnIntro)
        {
            MiniGamesPopup.Show();
        }
        else
        {
            LockedHousePopup.Show();
        }
    }

    public void OnShopClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();
        Singleton<GameEngine>.Instance.CoinShopPopup.Show();
    }

    public void OnFortuneWheelClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        if (gameEngine.StoryLinePhase >= StoryLine.WheelIntro)
        {
            Singleton<SceneManager>.Instance.Load("FortuneWheelScene");
        }
        else
        {
            LockedHousePopup.Show();
        }
    }

    public void OnBeginQuestClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        LockedLocationPopUp.Hide();

        Quest currentQuest = gameEngine.questManager.ActiveQuest;

        // Accepts the quest only while it is Available. In any other status it is left as it is,
        // and ShowActiveQuest picks the popup that matches it.
        if (gameEngine.questManager.GetQuestStatus(currentQuest.ID) == QuestStatus.Available)
        {
            gameEngine.questManager.AcceptQuest(currentQuest.ID);
        }

        // Opens the next popup after 0.75 of the locked popup's AnimationTime.
        ShowActiveQuest(LockedLocationPopUp.AnimationTime * 0.75f);
    }

    public void OnCompleteQuestClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        QuestPopup.Hide();

        Quest currentQuest = gameEngine.questManager.ActiveQuest;

        // QuestId is stored before ProvideReward, so the reward popup still refers to the finished
        // quest. Its buttons depend on whether ActiveQuest is null after the reward.
        QuestRewardPopup.QuestId = currentQuest.ID;
        gameEngine.questManager.ProvideReward(currentQuest.ID);

        LeanTween.delayedCall(QuestPopup.AnimationTime * 0.75f, () =>
        {
            QuestRewardPopup.Show();
        });
    }

    public void OnNextQuestClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        QuestRewardPopup.Hide();
        ShowActiveQuest(QuestRewardPopup.AnimationTime * 0.75f);
    }

    public void OnStartNowQuestClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        // When Take reports that the balance is too low, the coin shop opens and the waiting popup
        // stays up.
        if (gameEngine.Money.Take(QuestWaitingPopup.SkipPrice))
        {
            QuestWaitingPopup.Hide();

            Quest currentQuest = gameEngine.questManager.ActiveQuest;
            // After the reset, ShowActiveQuest checks IsQuestOnDelay again to choose between the
            // waiting popup and the quest popup.
            gameEngine.questManager.ResetAcceptTimeForQuest(currentQuest.ID);
            ShowActiveQuest(QuestWaitingPopup.AnimationTime * 0.75f);
        }
        else
        {
            Singleton<GameEngine>.Instance.CoinShopPopup.Show();
        }
    }

    public void OnUnlockLocationClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        QuestRewardPopup.Hide();

        string unlockQuestId = QuestRewardPopup.GetQuestId();
        // This runs after a reward: it logs the unlock and then reveals the location with a camera
        // move.
        gameEngine.analyticsManager.LogLocationUnlockedByQuestEvent(unlockQuestId);
        UnlockLocation(unlockQuestId, true);
    }

    public void OnUnlockNowLocationClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        string unlockQuestId = LockedLocationPopUp.QuestId;
        // Buys the unlock shop item whose ID equals the quest id. The location itself is not
        // unlocked here.
        Item unlockItem = System.Array.Find(ShopItemsData.GetUnlockShopItems(), i => i.ID == unlockQuestId);
        gameEngine.purchaseManager.PurchaseProduct(unlockItem.SKU);

        LockedLocationPopUp.Hide();
        return;
    }

    public void UnlockLocation(string unlockQuestId, bool moveCamera)
    {
        // An id that matches no location does nothing. Otherwise the camera move and unlock
        // animation wait for the locked popup's AnimationTime.
        LocationPreview location = GetLocationPreviewByQuestId(unlockQuestId);

        if (location != null)
        {
            LeanTween.delayedCall(LockedLocationPopUp.AnimationTime, () =>
            {
                if (moveCamera)
                {
                    CameraDirector.LookAt(location.GetQuestViewObject());
                }

                location.AnimateUnlock();
            });
        }
    }

    public void ShowActiveQuest()
    {
        Quest currentQuest = gameEngine.questManager.ActiveQuest;
        // With no active quest nothing shows. A quest still on its delay gets the waiting popup,
        // and any other quest gets the quest popup.
        if (currentQuest == null) return;

        if (gameEngine.questManager.IsQuestOnDelay(currentQuest.ID))
        {
            QuestWaitingPopup.QuestId = currentQuest.ID;
            QuestWaitingPopup.Show();
        }
        else
        {
            QuestPopup.QuestId = currentQuest.ID;
            QuestPopup.Show();
        }
    }

    public void ShowActiveQuest(float delay)
    {
        // Invoke calls the parameterless overload by name after delay seconds.
        Invoke("ShowActiveQuest", delay);
    }

    private LocationPreview GetLocationPreviewByQuestId(string questId)
    {
        // Returns the first location whose GetQuestId equals questId, or null.
        foreach (LocationPreview location in Locations)
        {
            if (location.GetQuestId() == questId)
            {
                return location;
            }
        }

        return null;
    }

    /// <summary>
    /// Ignored while a tutorial is unfinished. Otherwise each press hides one active popup, and the
    /// exit popup opens only when none is active.
    /// </summary>
    protected override void OnBackBtnClick()
    {
        TutorialController tutorial = GetComponent<TutorialController>();
        if (tutorial && !tutorial.IsComplete)
        {
            return;
        }

        var popups = FindObjectsOfType<PopupBehaviour>();
        foreach (var popup in popups)
        {
            if (popup.gameObject.activeInHierarchy)
            {
                popup.Hide();
                return;
            }
        }

        ExitPopup.Show();
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void OnFBMessagesClick()
    {
        FBMessagesPopup.Show();
    }

    public void OnFBHelpClick()
    {
        // Opens the help URL held by GameEngine through Application.OpenURL.
        Application.OpenURL(GameEngine.FacebookHelpUrl);
    }

    public void OnRestorePurchases()
    {
        gameEngine.purchaseManager.RestorePurchases();
        // Starts restoring purchases and closes the settings popup.
        SettingsPopup.Hide();
    }
}
