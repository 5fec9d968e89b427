/*
 * A popup for a quest still on its delay. On each show it starts a countdown to the quest's accept
 * time plus its Delay in minutes, and it prices skipping the rest of the wait. It also receives
 * the countdown states: the default state hides the popup and, after 0.7 of its AnimationTime,
 * asks the map to show the active quest again.
 */
using UnityEngine;
using System;

public class QuestWaitingPopup : Popup, ICountDownStates, IQuestView
{
    public string QuestId { get; set; }

    public TypogenicTimeView Timer;

    const int SkipFullPrice = 50;
    public int SkipPrice { get; private set; }

    private CountDownProcessor countDownProcessor;
    private QuestManager questManager;

    protected override void Awake()
    {
        base.Awake();

        countDownProcessor = gameObject.AddComponent<CountDownProcessor>();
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

    private void UpdatePriceView()
    {
        // The price scales with the share of the delay remaining, rounded up. Delay 10 with 150 s
        // left gives 0.25 × 50 = 12.5, so 13. It is computed only when the popup starts showing.
        var questTimeFactor = (float)countDownProcessor.TimeLeft.TotalSeconds / (questManager.GetQuestById(QuestId).Delay * 60);
        SkipPrice = Mathf.CeilToInt(SkipFullPrice * questTimeFactor);

        CountableItem countable = Content.transform.Find("PlayNowBtn/Price").GetComponent<CountableItem>();
        countable.Amount = SkipPrice;
    }

    public void UpdateQuestView()
    {
        Quest currentQuest = questManager.GetQuestById(QuestId);

        DateTime deadline = questManager.GetAcceptTimeForQuest(currentQuest.ID) + new TimeSpan(0, currentQuest.Delay, 0);

        countDownProcessor.Init(deadline, Timer, this);

        UpdatePriceView();
    }

    public GameObject GetQuestViewObject()
    {
        return base.gameObject;
    }
	
    public void SetDefaultState()
    {
        Hide();
        MapView mapView = FindObjectOfType<MapView> ();
        mapView.ShowActiveQuest (AnimationTime * 0.7f);
    }

    public void SetCountDownState()
    {
    }
}
