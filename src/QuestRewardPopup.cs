/*
 * A popup showing the reward for the quest in QuestId. Each time its show animation begins, it
 * hides every reward view and button, then shows either the money amount or the item sprite. It
 * picks the button by whether the quest manager still has an active quest.
 */
using UnityEngine;
using Valtetia;

public class QuestRewardPopup : Popup, IQuestView
{
    public string QuestId { get; set; }

    public SpriteRenderer ItemRewardView;

    public GameObject MoneyRewardView;
    public TypogenicText MoneyRewardValue;

    public GameObject ContinueBtn;
    public GameObject OpenLocationBtn;

    private QuestManager questManager;

    protected override void Awake()
    {
        base.Awake();
        questManager = Singleton<GameEngine>.Instance.questManager;

        OnShowAnimationBegin += () =>
        {
            UpdateQuestView();
        };
    }

    public string GetQuestId()
    {
        return QuestId;
    }

    public void UpdateQuestView()
    {
        ResetView();

        Quest currentQuest = questManager.GetQuestById(QuestId);

        // Money takes precedence when a quest has both kinds of reward; with neither, no reward
        // view is shown.
        if (currentQuest.MoneyReward > 0)
        {
            MoneyRewardView.SetActive(true);
            MoneyRewardValue.Text = currentQuest.MoneyReward.ToString();
        }
        else if (currentQuest.ItemReward != null)
        {
            ItemRewardView.gameObject.SetActive(true);
            ItemRewardView.sprite = ItemSprites.GetSprite(currentQuest.ItemReward);
            RescaleSpriteRenderer(ItemRewardView);
        }

        // A null ActiveQuest after the reward shows the open-location button; otherwise the
        // continue button shows.
        if (questManager.ActiveQuest == null)
        {
            OpenLocationBtn.SetActive(true);
        }
        else
        {
            ContinueBtn.SetActive(true);
        }
    }

    void ResetView()
    {
        MoneyRewardView.SetActive(false);
        ItemRewardView.gameObject.SetActive(false);
        ContinueBtn.SetActive(false);
        OpenLocationBtn.SetActive(false);
    }

    public GameObject GetQuestViewObject()
    {
        return base.gameObject;
    }

    /// <summary>
    /// Scales uniformly so the larger half-extent equals targetSize: extents (1.2, 0.5) with 0.6
    /// give a scale of 0.5.
    /// </summary>
    private void RescaleSpriteRenderer(SpriteRenderer spriteRenderer, float targetSize = 0.6f)
    {
        Vector3 size = spriteRenderer.sprite.bounds.extents;
        float maxsize = Mathf.Max(size.x, size.y);

        float spriteScale = targetSize / maxsize;
        spriteRenderer.transform.localScale = Vector3.one * spriteScale;
    }
}
