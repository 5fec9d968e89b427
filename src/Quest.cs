using UnityEngine;

using SmartLocalization;

/// <summary>
/// Describes the assignment which hero can accept to get some reward.
/// </summary>

public class Quest 
{
	/// <summary>
	/// GetQuestById returns the first match, so IDs must be unique across the list.
	/// </summary>
	public string ID;// silent key of the quest
	public string Target;// The way to understand how to fulfill the task
	public int LevelLimit;//Which should be met to start the quest
	public string ItemReward;
	public int MoneyReward;
	public string NextQuest;
	/// <summary>
	/// Delay is in minutes, counted from the time the quest is accepted.
	/// </summary>
	public int Delay;
	public string Title;

	public Quest(string id)
	{
		ID = id;
		// -1 means there is no level gate; ActivateQuestsForOpenedLevel only opens quests with a
		// limit above 0.
		LevelLimit = -1;
	}

	/// <summary>
	/// Each builder method returns this, so calls can be chained in any order among the Quest
	/// methods.
	/// </summary>
	public Quest WithTarget(string target)
	{
		this.Target = target;
		return this;
	}

	public Quest WithLevelLimit(int levelLimit)
	{
		this.LevelLimit = levelLimit;
		return this;
	}

	public Quest WithMoneyReward(int moneyReward)
	{
		this.MoneyReward = moneyReward;
		return this;
	}

	public Quest WithItemReward(string itemReward)
	{
		this.ItemReward = itemReward;
		return this;
	}

	public Quest WithNextQuest(string nextQuest)
	{
		this.NextQuest = nextQuest;
		return this;
	}

	public Quest WithDelay(int delay)
	{
		this.Delay = delay;
		return this;
	}

	public Quest WithTitle(string title)
	{
		this.Title = title;
		return this;
	}
}
