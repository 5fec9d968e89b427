using System;
using UnityEngine;

/// <summary>
/// The script on a room's main camera: the door, the player's input pattern, shakes, quest items
/// and the pause popup. A click on the open door passes the room and returns to the map.
/// </summary>
public class GameView : BaseView
{
    /// <summary>
    /// A device acceleration this strong (in g) counts as a shake; another shake is taken only after
    /// ShakeInterval seconds.
    /// </summary>
    private const float ShakeAcceleration = 2f;
    private const float ShakeInterval = 1f;

    public GameObject Door;
    public Sprite DoorOpenedSprite;
    public bool RequireAllHints;

    public event Action OnShakeAction = () => {};

    protected bool isDoorOpened;
    protected bool IsShakeAvailable = true;

    private Inventory inventory;
    private QuestItemPopup questItemPopup;
    private string userInput = string.Empty;
    private float lastShakeTime = float.MinValue;

    public Inventory Inventory
    {
        get
        {
            if (inventory == null)
            {
                inventory = GameObject.Find("Inventory").GetComponent<Inventory>();
            }
            return inventory;
        }
    }

    protected override void Start()
    {
        base.Start();
        SoundManager.Instance.PlayGameMusic();

        // A room's own tutorial runs only until the room is first passed.
        TutorialController tutorial = GetComponent<TutorialController>();
        if (tutorial != null && gameEngine.IsTutorialCompleted(gameEngine.GetCurrentLevelNumber()))
        {
            DestroyImmediate(tutorial);
        }

        QuestManager questManager = gameEngine.questManager;
        foreach (QuestItemClickTrigger item in FindObjectsOfType<QuestItemClickTrigger>())
        {
            item.gameObject.SetActive(questManager.IsQuestInProgress(item.QuestId) && questManager.IsItemAvailable(item.ItemId));
        }
    }

    protected override void Update()
    {
        base.Update();

        if (IsShakeAvailable && Input.acceleration.magnitude >= ShakeAcceleration && Time.time - lastShakeTime >= ShakeInterval)
        {
            lastShakeTime = Time.time;
            OnShakeAction();
            OnShake();
        }
    }

    protected virtual void OnShake()
    {
    }

    protected override void OnBackBtnClick()
    {
        if (Inventory.PausePopup.gameObject.activeSelf)
        {
            // Time runs again before the popup hides, as its Play button does.
            Inventory.PausePopup.OnPlayClick();
        }
        else
        {
            Inventory.PausePopup.Show();
        }
    }

    public bool IsDoorOpened()
    {
        return isDoorOpened;
    }

    public virtual void OpenDoors()
    {
        isDoorOpened = true;
        if (DoorOpenedSprite != null)
        {
            Door.GetComponent<SpriteRenderer>().sprite = DoorOpenedSprite;
        }
        SoundManager.Instance.PlayDoorsOpenSound();
        Inventory.OnOpenDoors();
    }

    public virtual void PassLevel()
    {
        OpenDoors();
    }

    /// <summary>
    /// A click on the open door passes the room; a closed door takes no click here.
    /// </summary>
    public virtual void OnDoorClick(EventData eventData)
    {
        if (isDoorOpened)
        {
            UpdateGameProperties();
            SoundManager.Instance.PlayLevelCompleteSound();
            SceneManager.Instance.Load("MapScene");
        }
    }

    /// <summary>
    /// Counts the room as passed: the next level opens when this was the newest one, and the
    /// room's tutorial is done.
    /// </summary>
    protected void UpdateGameProperties()
    {
        int level = gameEngine.GetCurrentLevelNumber();
        if (level == gameEngine.OpenLevelsRaw)
        {
            gameEngine.OpenedLevel = level + 1;
        }
        gameEngine.analyticsManager.LogCurrentLevelPassedEvent();

        if (GetComponent<TutorialController>() != null && !gameEngine.IsTutorialCompleted(level))
        {
            gameEngine.CompleteTutorial(level);
        }
    }

    #region user input

    protected void ProcessUserInput(string input)
    {
        userInput += input;
    }

    /// <summary>
    /// True when the input so far ends with the pattern.
    /// </summary>
    protected bool IsPatternCompleted(string pattern)
    {
        return userInput.EndsWith(pattern, StringComparison.Ordinal);
    }

    protected int UserInputLength()
    {
        return userInput.Length;
    }

    protected void ClearUserInput()
    {
        userInput = string.Empty;
    }

    #endregion

    /// <summary>
    /// The colliders below the room's "UserInteractions" object stop taking touches.
    /// </summary>
    protected void DisableUserInteractions()
    {
        GameObject interactions = GameObject.Find("UserInteractions");
        if (interactions != null)
        {
            foreach (Collider2D collider in interactions.GetComponentsInChildren<Collider2D>())
            {
                collider.enabled = false;
            }
        }
    }

    public virtual void OnQuestItemClick(EventData data)
    {
        QuestItemClickTrigger item = data.EventObject.GetComponent<QuestItemClickTrigger>();
        gameEngine.questManager.AddQuestItem(item.ItemId);

        if (questItemPopup == null)
        {
            questItemPopup = ((GameObject)Instantiate(Resources.Load("Prefabs/QuestItemPopup"))).GetComponent<QuestItemPopup>();
        }
        questItemPopup.ItemId = item.ItemId;
        questItemPopup.Show();

        if (item.ShouldDestroy)
        {
            Destroy(data.EventObject);
        }
        else
        {
            // The object stays in the room, but it is picked up only once.
            Destroy(item);
        }
    }
}
