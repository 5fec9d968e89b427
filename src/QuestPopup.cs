/*
 * Popup for one quest. Whenever the show animation begins, it looks up the quest by QuestId, fills
 * the text, reward and goal, then activates either the completed or the in-progress view, so
 * QuestId must be set before Show. Collect-items quests show progress as collected over required,
 * such as 3/10.
 */
using UnityEngine;

public class QuestPopup : Popup, IQuestView
{
    private const float SpriteSize = 0.42f;

    public TypogenicText Title;
    public TypogenicText Description;
    public TypogenicText GoalValue;
    public TypogenicText RewardValue;

    public SpriteRenderer ItemSprite;
    public SpriteRenderer RewardSprite;

    public GameObject CompletedView;
    public GameObject InProgressView;

    private string questId;
    public string QuestId
    {
        get { return questId; }
        set { questId = value;}
    }
    
    private QuestManager questManager;

    protected override void Awake()
    {
        base.Awake();

        questManager = GameEngine.Instance.questManager;
        // Refreshing on every open keeps progress current.
        OnShowAnimationBegin += () => UpdateQuestView();
    }

    public string GetQuestId()
    {
        return questId;
    }

    public void UpdateQuestView()
    {
        // Both views are cleared first so only one is active after repeated shows.
        ResetView();

        Quest quest = questManager.GetQuestById(QuestId);

        Title.Text = Strings.Get(quest.Title);
        Description.Text = Strings.Get(quest.Target);
        

        // A money reward wins; an item reward, always shown as 1, is used only when the money
        // reward is zero or less.
        if (quest.MoneyReward > 0)
        {
            RewardValue.Text = quest.MoneyReward.ToString();

            RewardSprite.sprite = ItemSprites.GetSprite("coin"); 
            RescaleSpriteRenderer(RewardSprite, 0.4f);
        }
        else if (quest.ItemReward != null)
        {
            RewardValue.Text = "1";

            RewardSprite.sprite = ItemSprites.GetSprite(quest.ItemReward);
            RescaleSpriteRenderer(RewardSprite, SpriteSize);
        }

        if (quest is CollectItemsQuest)
        {
            CollectItemsQuest itemsQuest = quest as CollectItemsQuest;
            GoalValue.Text = questManager.GetQuestItemCount(itemsQuest.ItemId) + "/" + itemsQuest.ItemCount;
            ItemSprite.sprite = ItemSprites.GetSprite(itemsQuest.ItemId);
        }

        // Runs for every quest type, so other quests rescale whatever sprite ItemSprite already
        // holds.
        RescaleSpriteRenderer(ItemSprite, SpriteSize);

        if (questManager.GetQuestStatus(QuestId) == QuestStatus.Completed)
        {
            CompletedView.SetActive(true);
        }
        else
        {
            InProgressView.SetActive(true);
        }
    }

    private void ResetView()
    {
        CompletedView.SetActive(false);
        InProgressView.SetActive(false);
    }
    
    public GameObject GetQuestViewObject()
    {
        return gameObject;
    }


    private void RescaleSpriteRenderer(SpriteRenderer spriteRenderer, float targetSize = SpriteSize)
    {
        Vector3 rendererSize = spriteRenderer.sprite.bounds.extents; // x = width/2, y = height/2
        // Same fit as the item popup: the larger half-extent becomes targetSize.
        float scale = targetSize / Mathf.Max(rendererSize.x, rendererSize.y);
        spriteRenderer.transform.localScale = Vector3.one * scale;
    }
}
