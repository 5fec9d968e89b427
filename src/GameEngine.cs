/*
 * Holds the game's single saved properties object and exposes its fields, writing them through a
 * JSON keeper whenever a setter runs or a tracked balance changes. OnInstanceCreated fixes the
 * start-up order: it creates the keeper, loads or creates properties, applies the saved language
 * and subscribes saving to currency and hint balances. It then builds the quest, minigame, wheel,
 * time and Facebook managers from the loaded data, then notifications, which are registered with
 * those managers, and finally analytics and purchases.
 */
using UnityEngine;
using System;
using Facebook;

public class GameEngine : Singleton<GameEngine>
{
    public const int NumberOfLevelsInCurrentVersion = 60;
    public const int DefaultMinigameCooldownInHours = 12;
    
    /// <summary>
    /// Twelve hours in seconds: 12 × 60 × 60 = 43200.
    /// </summary>
    public const int FortuneWheelCooldown = 12 * 60 * 60;

    public const int InterstitialAdMinLevel = 16;
    public const int VideoBannerAdMinLevel = 8;
    /// <summary>
    /// Ten minutes in seconds: 10 × 60 = 600.
    /// </summary>
    public const int InterstitialAdCooldown = 10 * 60;

    public const int MoneyOnStart = 50;

    public const string FacebookHelpUrl = "https://www.facebook.com/Valtetia";
    
    public static readonly string PropertiesPath = Application.persistentDataPath + "/properties.xml";
    
    private Properties properties;
    private IPropertiesKeeper propertiesKeeper;
    public QuestManager questManager;
    public MiniGamesManager miniGamesManager;
    public NotificationManager notificationManager;
    public FortuneWheelManager fortuneWheelManager;
    public AnalyticsManager analyticsManager;
    public PurchaseManager purchaseManager;
    public FBManager FacebookManager;

    private AdMobManager adManager;

    public ShopPopUp CoinShopPopup;

    public AdMobManager AdManager
    {
        get
        {
            // Created on first access and reused afterwards.
            if (adManager == null)
            {
                adManager = new AdMobManager(this);
            }
            return adManager;
        }
    }

    public int OpenedLevel
    {
        get
        {
            // Caps the stored level at the level count, e.g. a saved 75 reads as 60; OpenLevelsRaw
            // returns the uncapped value.
            return Mathf.Min(properties.OpenedLevel, GameEngine.NumberOfLevelsInCurrentVersion);
        }
        set
        {
            properties.OpenedLevel = value;
            SaveProperties();
            // Quests are activated after saving, against the newly stored level.
            questManager.ActivateQuestsForOpenedLevel();
        }
    }

    public int OpenLevelsRaw
    {
        get
        {
            return properties.OpenedLevel;
        }
    }

    public bool IsRated
    {
        get
        {
            return properties.IsRated;
        }
        set
        {
            properties.IsRated = value;
            SaveProperties();
        }
    }
    
    public bool IsShared
    {
        get
        {
            return properties.IsShared;
        }
        set
        {
            properties.IsShared = value;
            SaveProperties();
        }
    }

    public Settings Settings
    {
        get
        {
            return properties.Settings;
        }
    }

    public CurrentTime CurrentTime { get; private set; }

    public Currency Money
    {
        get
        {
            return properties.Money;
        }
    }

    public Currency Keys
    {
        get
        {
            return properties.Keys;
        }
    }

    public Hints Hints
    {
        get
        {
            return properties.Hints;
        }
    }

    public StoryLine StoryLinePhase
    {
        get
        {
            return properties.StoryLinePhase;
        }
        set
        {
            properties.StoryLinePhase = value;
            SaveProperties();
        }
    }

    public DateTime LastSpinTime
    {
        get
        {
            return properties.LastSpinTime;
        }
        set
        {
            properties.LastSpinTime = value;
            SaveProperties();
        }
    }

    public DateTime LastAdsShowTime
    {
        get
        {
            return properties.LastAdsShowTime;
        }
        set
        {
            properties.LastAdsShowTime = value;
            SaveProperties();
        }
    }

    protected override void OnInstanceCreated()
    {
        // Set first, before the keeper exists or any data is read.
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        Debug.Log("Loading Data From: " + PropertiesPath);

        propertiesKeeper = new JsonPropertiesKeeper(PropertiesPath, save: true);

        // Must precede every line below: Settings, balances, hints and manager data are all read
        // from properties.
        LoadProperties();
        SmartLocalization.LanguageManager.Instance.ChangeLanguage(Settings.Language);

        // Each balance change of keys or money writes the whole properties object.
        Keys.OnBalanceChanged += SaveProperties;
        Money.OnBalanceChanged += SaveProperties;

        InitHints();

        questManager = new QuestManager(this, properties.QuestsData);
        miniGamesManager = new MiniGamesManager(this, properties.MinigamesData);
        fortuneWheelManager = new FortuneWheelManager(this);
        CurrentTime = gameObject.AddComponent<CurrentTime>();
        FacebookManager = gameObject.AddComponent<FBManager>();
        // The manager must get its saved data before anything reads manager.Data.
        FacebookManager.Data = properties.FacebookData;

        // Notifications come after the three managers they are registered with.
        InitNotifications();
        InitGoogleAnalytics();
        InitInAppPurchases();
    }

    private void InitHints()
    {
        Hints.CodelightCount.OnBalanceChanged += SaveProperties;
        Hints.FlashlightCount.OnBalanceChanged += SaveProperties;
        Hints.PassCount.OnBalanceChanged += SaveProperties;
        Hints.GuideCount.OnBalanceChanged += SaveProperties;

        // Requires BoughtPages to have at least one entry per level; indices run from 0 to 59.
        for (var i = 0; i < GameEngine.NumberOfLevelsInCurrentVersion; i++)
        {
            Hints.BoughtPages[i].OnBalanceChanged += SaveProperties;
        }
    }

    private void InitNotifications()
    {
        notificationManager = gameObject.AddComponent<NotificationManager>();
        notificationManager.AddNotification(Notification.QuestReady, "LocalNotification.QuestReady", questManager);
        notificationManager.AddNotification(Notification.MinigameReady, "LocalNotification.MinigameReady", miniGamesManager);
        notificationManager.AddNotification(Notification.WheelOfFortuneReady, "LocalNotification.WheelReady", fortuneWheelManager);
    }

    private void InitGoogleAnalytics()
    {
        UnityEngine.Object resource = Resources.Load("Prefabs/GAv3");
        GameObject go = (GameObject)Instantiate(resource);
        go.name = resource.name;
        GoogleAnalyticsV3 ga = go.GetComponent<GoogleAnalyticsV3>();
        analyticsManager = new AnalyticsManager(this, ga);
        DontDestroyOnLoad(go);
    }

    private void InitInAppPurchases()
    {
        Instantiate(Resources.Load("Prefabs/OpenIABEventManager"));
        purchaseManager = new PurchaseManager(this);
    }

    private void LoadProperties()
    {
        // When the keeper returns null, default properties are used.
        properties = propertiesKeeper.Load() ?? new Properties();
    }

    public void SaveProperties()
    {
        propertiesKeeper.Save(properties);
    }

    public void CompleteTutorial(int tutorialNumber)
    {
        // Stored as strings, so IsTutorialCompleted converts the number the same way.
        properties.CompletedTutorials.Add(tutorialNumber.ToString());
        SaveProperties();
    }

    public bool IsTutorialCompleted(int tutorialNumber)
    {
        return properties.CompletedTutorials.Contains(tutorialNumber.ToString());
    }

    public int GetCurrentLevelNumber()
    {
        var levelName = Application.loadedLevelName;

        if (levelName.Equals("MapScene"))
        {
            return 0;
        }
        
        // Strips "Stage" and "Scene" from the scene name, e.g. "Stage12Scene" gives 12; any other
        // name that leaves non-digits makes int.Parse throw.
        return int.Parse(levelName.Replace("Stage", string.Empty).Replace("Scene", string.Empty));
    }

    public static string GetDefaultLocalization()
    {
        // Russian, Ukrainian and Belarusian system languages get "ru"; every other language gets
        // "en".
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
            case SystemLanguage.Ukrainian:
            case SystemLanguage.Belarusian:
                return "ru";

            default:
                return "en";
        }
    }
}
