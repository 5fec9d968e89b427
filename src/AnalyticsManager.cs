/*
 * Sends gameplay events to Google Analytics through a GoogleAnalyticsV3 instance, with an event
 * value of 1 each. Level-based events take their action from the GameEngine's current or opened
 * level number. Purchase events use the builder form so they can attach custom dimension 1. All
 * hint events go through LogHintUsed, which builds the category by appending a fixed suffix to the
 * hint name.
 */
using GoogleAnalytics;
using UnityEngine;

public class AnalyticsManager
{
    private const string LEVEL_PASSED_CATEGORY = "Level Passsed";
    private const string LOCATION_UNLOCKED_CATEGORY = "Location Unlocked";
    private const string COINS_PURCHASED_CATEGORY = "Coins Purchased";
    private const string BANNER_CLICKED_CATEGORY = "Banner Clicked";

    private const string PASS_HINT_NAME = "Pass";
    private const string GUIDE_HINT_NAME = "Guide";
    private const string CODE_HINT_NAME = "Code";
    private const string FLASHLIGHT_HINT_NAME = "Flashlight";

    private const string QUEST_ACTION = "Quest";
    private const string PURCHASE_ACTION = "Purchase";

    private GameEngine gameEngine;
    private GoogleAnalyticsV3 googleAnalytics;

    public AnalyticsManager(GameEngine gameEngine, GoogleAnalyticsV3 googleAnalytics)
    {
        this.gameEngine = gameEngine;
        this.googleAnalytics = googleAnalytics;
    }

    public void LogCurrentLevelPassedEvent()
    {
        // The level number is the action and no label is sent.
        googleAnalytics.LogEvent(LEVEL_PASSED_CATEGORY, gameEngine.GetCurrentLevelNumber().ToString(), null, 1);
    }

    public void LogLocationUnlockedByQuestEvent(string title)
    {
        googleAnalytics.LogEvent(LOCATION_UNLOCKED_CATEGORY, QUEST_ACTION, title, 1);
    }

    public void LogLocationUnlockedByPurchaseEvent(string title)
    {
        // The builder form is used here, unlike the quest unlock, so the hit can carry custom
        // dimension 1.
        googleAnalytics.LogEvent(new EventHitBuilder()
            .SetEventCategory(LOCATION_UNLOCKED_CATEGORY)
            .SetEventAction(PURCHASE_ACTION)
            .SetEventLabel(title)
            .SetEventValue(1)
            .SetCustomDimension(1, "quests"));
    }


    public void LogCoinsPurchasedEvent(string sku)
    {
        googleAnalytics.LogEvent(new EventHitBuilder()
            .SetEventCategory(COINS_PURCHASED_CATEGORY)
            .SetEventAction(sku)
            .SetEventValue(1)
            .SetCustomDimension(1, "coins"));
    }

    public void LogBannerClickedEvent()
    {
        // Uses OpenedLevel as the action rather than GetCurrentLevelNumber.
        googleAnalytics.LogEvent(BANNER_CLICKED_CATEGORY, gameEngine.OpenedLevel.ToString(), null, 1);
    }

    public void LogPassHintUsedEvent()
    {
        LogHintUsed(PASS_HINT_NAME);
    }

    public void LogGuideHintUsedEvent(string page)
    {
        LogHintUsed(GUIDE_HINT_NAME, page);
    }

    public void LogCodeHintUsedEvent()
    {
        LogHintUsed(CODE_HINT_NAME);
    }

    public void LogFlashlightHintUsedEvent()
    {
        LogHintUsed(FLASHLIGHT_HINT_NAME);
    }

    private void LogHintUsed(string hint, string data = null)
    {
        // Example: LogGuideHintUsedEvent("3") on level 7 sends category "Guide Hint Used", action
        // "7", label "3" and value 1.
        googleAnalytics.LogEvent(hint + " Hint Used", gameEngine.GetCurrentLevelNumber().ToString(), data, 1);
    }
}
