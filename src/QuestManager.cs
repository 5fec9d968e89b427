using System;
using System.Collections.Generic;

using UnityEngine;

using SmartLocalization;

/// <summary>
/// Main class which operates quests. It stores information about quests states and provides interface to work with them.
/// </summary>
public class QuestManager : INotificationSource
{
    GameEngine gameEngine;
    QuestsData questData;//Stores all the information about state of all quests available for user
    IList<Quest> quests;
    Quest activeQuest = null;

    /// <summary>
    /// Completed checks run at load so items collected earlier can finish in-progress quests; the
    /// saved active quest is restored by id, and an id not in the list gives null.
    /// </summary>
    public QuestManager(GameEngine gameEngine, QuestsData questsData)
    {
        this.gameEngine = gameEngine;
        questData = questsData;

        quests = QuestsHelper.GetList();
        CheckCompletedQuests();

        if(!String.IsNullOrEmpty (questsData.activeQuestId)){
			activeQuest = GetQuestById(questsData.activeQuestId);
		}
    }

    public Quest ActiveQuest
    {
        get { return activeQuest; }
        // The id is written into the saved data; null is stored as an empty string, which the
        // constructor reads as no active quest.
        private set {
            activeQuest = value;
            questData.activeQuestId = value != null ? value.ID : String.Empty;
        }
    }

    // The aim of the method is to activate quests which have level limit
    // Mainly used during level opening, removed closed state from the quest
    public void ActivateQuestsForOpenedLevel()
    {
        // Every qualifying quest becomes active in list order, so if several open at once the last
        // one stays active.
        foreach (Quest quest in quests)
        {
			if(ClosedQuestShouldActivate(quest))
			{
				ActiveQuest = quest;
				UpdateQuestStatus(quest.ID, QuestStatus.Available);
			}
        }
    }

	bool ClosedQuestShouldActivate(Quest q)
	{
		bool questIsClosed = GetQuestStatus(q) == QuestStatus.Closed;
		bool hasLevelLimit = q.LevelLimit > 0;
		// For example, a quest with limit 16 opens once OpenedLevel reaches 16 and stays open
		// after that.
		bool isTimeToActivate = q.LevelLimit <= gameEngine.OpenedLevel;

		return questIsClosed && hasLevelLimit && isTimeToActivate;
	}

	public bool hasLevelLimit(string ID)
	{
		Quest quest = GetQuestById (ID);
		// True while the opened level has not passed the limit; for limit 16 and opened level 16
		// it is still true.
		return quest.LevelLimit >= gameEngine.OpenedLevel;
	}

	void CheckCompletedQuests()
	{
		// Only in-progress quests move to Completed. Every quest must be a CollectItemsQuest, as
		// GetList builds them.
		foreach(Quest quest in quests)
		{
			var itemsQuest = quest as CollectItemsQuest;
			if(GetQuestStatus(quest) == QuestStatus.InProgress && GetQuestItemCount(itemsQuest.ItemId) >= itemsQuest.ItemCount){
				UpdateQuestStatus(quest.ID, QuestStatus.Completed);
			}
		}
	}

	QuestStatus GetQuestStatus(Quest quest)
	{
		return GetQuestStatus (quest.ID);
	}

	public QuestStatus GetQuestStatus (string ID)
	{
		// A quest with no saved status counts as Closed.
		QuestStatus status = QuestStatus.Closed;
		if(questData.status.ContainsKey(ID))
		{
			questData.status.TryGetValue(ID, out status);
		}
		return status;
	}

    void UpdateQuestStatus(string ID, QuestStatus status)
    {
        var statusDict = questData.status;
        if (statusDict.ContainsKey (ID)) {
            statusDict[ID] = status;
        } else {
            statusDict.Add (ID, status);
        }
        // Every status change is saved at once.
        gameEngine.SaveProperties ();
    }

    void SetAcceptTimeForQuest(string ID, DateTime time)
    {
        questData.acceptTime[ID] = time;
        gameEngine.SaveProperties ();
    }

    public DateTime GetAcceptTimeForQuest(string ID)
    {
        DateTime time;
        // A missing entry gives the default DateTime, the same value ResetAcceptTimeForQuest
        // stores.
        questData.acceptTime.TryGetValue(ID, out time);
        return time;
    }

    public void ResetAcceptTimeForQuest(string ID)
    {
        SetAcceptTimeForQuest(ID, new DateTime());
    }
        
    public void AcceptQuest(string ID)
	{
		//Accept quest if it is available
		if (!IsQuestRewarded (ID) && !IsQuestCompleted (ID)) {
            SetAcceptTimeForQuest(ID, Singleton<GameEngine>.Instance.CurrentTime.Value);
			ActiveQuest = GetQuestById (ID);
			UpdateQuestStatus (ID, QuestStatus.InProgress);
		}
	}

	public void ProvideReward(string ID)
	{
		//Do not provide reward if the quest was not completed
		Quest quest = GetQuestById ( ID );
		// Only Completed quests pay out, so repeated calls after the first do nothing.
		if (GetQuestStatus(ID) != QuestStatus.Completed) return;

		//Provide money reward if it exists
		if(quest.MoneyReward >= 0)
		{
			// A quest with no money reward set gives 0 here.
			gameEngine.Money.Give (quest.MoneyReward);
		}

		//Consume collected items which were required for the quest
		ConsumeCollectedItems (quest as CollectItemsQuest);
		ActiveQuest = null;

		//Mark the quest as Rewarded
		UpdateQuestStatus(quest.ID, QuestStatus.Rewarded);

		//Accept another quest if the nextQuest parameter is specified
		if(!string.IsNullOrEmpty(quest.NextQuest))
		{
			AcceptQuest (quest.NextQuest);
		}
	}

    public void SkipQuest(string ID)
    {
		// Returning on Rewarded also stops the recursion from skipping the same quest twice.
		if (GetQuestStatus (ID).Equals (QuestStatus.Rewarded))
			return;
        // Skipping gives no money and consumes no items.
        Quest quest = GetQuestById(ID);

        // The quests before it in its chain are skipped too, so none of them stays in progress
        foreach (Quest previous in quests)
        {
            if (previous.NextQuest == ID)
            {
                // A skipped predecessor accepts this quest as its next one; the lines below then
                // override that with Rewarded. For example, skipping openLocation3Part3 also
                // rewards Part1 and Part2 and then accepts Part4.
                SkipQuest(previous.ID);
            }
        }

        ActiveQuest = null;

        //Mark the quest as Rewarded
        UpdateQuestStatus(ID, QuestStatus.Rewarded);

        //Accept another quest if the nextQuest parameter is specified
        if (!string.IsNullOrEmpty(quest.NextQuest))
        {
            AcceptQuest(quest.NextQuest);
        }
    }

    public void AddQuestItem(string itemId, int count)
    {
        var items = questData.items;
        if (items.ContainsKey(itemId))
        {
            items[itemId] += count;
        }
        else
        {
            items.Add(itemId, count);
        }

        // The item is also recorded under its id plus the current level number, so IsItemAvailable
        // hides it on that level afterwards.
        questData.collectedItems.Add(GetUniqueItemKey(itemId));

        gameEngine.SaveProperties();
        // The data is saved before the check, and the check can complete any in-progress quest
        // that now has enough items.
        CheckCompletedQuests();
    }

    public void ConsumeQuestItem(string itemId, int count)
	{
        var items = questData.items;
        if (items.ContainsKey(itemId))
        {
            questData.items[itemId] -= count;
        }
        else
        {
            // Consuming an item that was never added throws instead of creating an entry.
            throw new UnityException("Can't consume item"+itemId);
        }
        gameEngine.SaveProperties();
    }

	public int GetQuestItemCount(string itemId)
	{
		int count = 0;

        questData.items.TryGetValue(itemId, out count);
		return count;
	}


    public bool IsItemAvailable (string itemId)
    {
        var uniqueItemKey = GetUniqueItemKey(itemId);
        return !questData.collectedItems.Contains(uniqueItemKey);
    }

    string GetUniqueItemKey(string itemId)
    {
        // For example, "cup" picked up on level 12 is stored as "cup:12".
        return itemId + ":" + gameEngine.GetCurrentLevelNumber();
    }

    public Quest GetQuestById(string ID)
	{
		foreach(Quest q in quests)
		{
			if(q.ID.Equals(ID))
			{
				return q;
			}
		}
		return null;
	}

	#region Helper methods 
	
	//Add quest item with 1 piece
	public void AddQuestItem(string itemId)
	{
		AddQuestItem (itemId, 1);
	}

	//When client want to take a quest reward we should consume collected items
	void ConsumeCollectedItems(CollectItemsQuest quest)
	{
		ConsumeQuestItem (quest.ItemId, quest.ItemCount);
	}

	//Returns if quest is completed (player fulfill all requierements and needs to make reward)
	public bool IsQuestCompleted(string ID)
	{
		return (GetQuestStatus(ID) == QuestStatus.Completed);
	}


	//Returns if quest is in progress
	public bool IsQuestInProgress(string ID)
	{
		return (GetQuestStatus(ID) == QuestStatus.InProgress);
	}
	// Returns is quest is rewarded
	public bool IsQuestRewarded(string ID)
	{
		return (GetQuestStatus(ID) == QuestStatus.Rewarded);
	}

    public bool IsQuestOnDelay (string ID)
    {
        // TimeSpan(0, Delay, 0) is hours, minutes, seconds, so Delay 60 means one hour after
        // acceptance. After a reset the accept time is the default DateTime, so the deadline is
        // long past.
        var deadline = GetAcceptTimeForQuest(ID) + new TimeSpan(0, GetQuestById(ID).Delay, 0);
        DateTime currentTime = Singleton<GameEngine>.Instance.CurrentTime.Value;
        return deadline > currentTime;
    }

    public int GetDelayInSeconds ()
    {
        // With no active quest there is no delay.
        if (activeQuest == null) {
            return 0;
        }

        var deadline = GetAcceptTimeForQuest(activeQuest.ID) + new TimeSpan(0, GetQuestById(activeQuest.ID).Delay, 0);
        DateTime currentTime = Singleton<GameEngine>.Instance.CurrentTime.Value;
        // Turns negative once the deadline has passed; for example, Delay 1 accepted 20 seconds
        // ago gives 40.
        return (int)(deadline - currentTime).TotalSeconds;
    }

    #endregion

}
