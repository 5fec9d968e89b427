using SmartLocalization;
using System;
using UnityEngine;

/// <summary>
/// Base view for a minigame scene. On Start it plays the fortune music, marks minigames as opened,
/// builds the inventory with the localized description, and builds the end popup with the current
/// level's reward. It also moves the storyline from InnMap to InnMapFinal and shows a banner ad.
/// WinGame records the win with MiniGamesManager and shows the end popup. The back button toggles
/// the inventory's pause popup.
/// </summary>
public class MiniGameView : BaseView {

    private MiniGameInventory inventory;

    /// <summary>
    /// This is never assigned in this class, so left unset it holds the enum's first value,
    /// LockPicking.
    /// </summary>
    protected MiniGamesManager.MiniGameType minigameType;

    private MiniGameEndPopup endPopup;

    public MiniGamesManager.MiniGameType MinigameType
    {
        get
        {
            return minigameType;
        }
    }

    protected override void Start()
    {
        base.Start();

        SoundManager.Instance.PlayFortuneMusic();

        gameEngine.miniGamesManager.isMinigamesOpened = true;
        GameObject inventoryObject = Instantiate(Resources.Load("Prefabs/MiniGameInventory")) as GameObject;
        inventory = inventoryObject.GetComponent<MiniGameInventory>();
        // For example, this gives the key "Minigame.CardStack.Description".
        String descriptionKey = "Minigame." + minigameType + ".Description";
        var description = LanguageManager.Instance.GetTextValue(descriptionKey);
        inventory.Description.Text = description;

        GameObject popupObject = Instantiate(Resources.Load("Prefabs/MiniGameEndPopup")) as GameObject;
        endPopup = popupObject.GetComponent<MiniGameEndPopup>();
        // The reward is read before any win in this scene, so the popup shows the reward for the
        // level now being played.
        int cash = Singleton<GameEngine>.Instance.miniGamesManager.GetMinigameCurrentData(minigameType).Reward;

        endPopup.SetReward(cash);

        // Only the InnMap phase is advanced, so any other storyline phase is left unchanged.
        if (Singleton<GameEngine>.Instance.StoryLinePhase == StoryLine.InnMap)
        {
            Singleton<GameEngine>.Instance.StoryLinePhase = StoryLine.InnMapFinal;
        }

        gameEngine.AdManager.ShowBannerAd();
    }

    protected virtual bool IsVideoBannerAllowed()
    {
        return true;
    }

    protected virtual void CreateLevelsData()
    {

    }

    public virtual void WinGame()
    {
        SoundManager.Instance.PlayDoorsOpenSound();
        // The win is recorded first, which pays the reward and raises the level, and only then
        // does the popup appear.
        Singleton<GameEngine>.Instance.miniGamesManager.OnMinigameWin(minigameType);
        endPopup.Show();
    }

    protected int GetCurrentLevelNumber()
    {
        return Singleton<GameEngine>.Instance.miniGamesManager.GetMinigameCurrentLevel(minigameType);
    }

    protected override void OnBackBtnClick()
    {
        // The pause popup's active state decides the action, so each back press alternates between
        // showing and hiding it.
        if (inventory.PausePopup.gameObject.activeSelf)
        {
            inventory.PausePopup.Hide();
        } else
        {
            inventory.PausePopup.Show();
        }
    }
}
