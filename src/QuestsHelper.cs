/*
 * Builds the fixed quest list as three chains for locations 2, 3 and 4. Each chain's first part
 * carries a level limit, and each later part is reached through the previous part's next-quest
 * link.
 */
using System.Collections.Generic;


using UnityEngine;

public class QuestsHelper 
{
	/// <summary>
	/// The two parts of the location 2 chain.
	/// </summary>
	public static string OPEN_LOCATION2_PART1 = "openLocation2Part1";
	public static string OPEN_LOCATION2_PART2 = "openLocation2Part2";

	/// <summary>
	/// The four parts of the location 3 chain.
	/// </summary>
	public static string OPEN_LOCATION3_PART1 = "openLocation3Part1";
	public static string OPEN_LOCATION3_PART2 = "openLocation3Part2";
	public static string OPEN_LOCATION3_PART3 = "openLocation3Part3";
	public static string OPEN_LOCATION3_PART4 = "openLocation3Part4";

	/// <summary>
	/// The four parts of the location 4 chain.
	/// </summary>
	public static string OPEN_LOCATION4_PART1 = "openLocation4Part1";
	public static string OPEN_LOCATION4_PART2 = "openLocation4Part2";
	public static string OPEN_LOCATION4_PART3 = "openLocation4Part3";
	public static string OPEN_LOCATION4_PART4 = "openLocation4Part4";
	
	/// <summary>
	/// Returns a new list with new quest objects on each call, in chain order. The quest manager
	/// searches it linearly by ID, so IDs must stay distinct.
	/// </summary>
	public static IList<Quest> GetList()
	{
		// Becomes available once opened level reaches 16, because its limit is above zero and the
		// quest manager activates closed quests whose limit is at most the opened level.
		Quest openLocation2Part1 = new CollectItemsQuest (OPEN_LOCATION2_PART1)
			.WithItemId (QuestItems.NOTEBOOK)
			.WithItemCount (1)
			.WithLevelLimit(16)
			.WithTarget ("Quest.L2Q1.Target")
			.WithTitle ("Quest.L2Q1.Title")
			.WithMoneyReward (15)
			.WithNextQuest (OPEN_LOCATION2_PART2);
		
		// With no level limit it keeps the constructor's -1 and opens only when part 1 is rewarded
		// and names it as next. The delay is read in minutes by the quest manager, here 1 minute
		// after acceptance.
		Quest openLocation2Part2 = new CollectItemsQuest (OPEN_LOCATION2_PART2)
			.WithItemId (QuestItems.KEYS)
			.WithItemCount (1)
			.WithTarget ("Quest.L2Q2.Target")
			.WithTitle ("Quest.L2Q2.Title")
			.WithItemReward (QuestItems.FIRST_KEY)
			.WithDelay (1);

		// Needs three cups collected before it can complete, with the chain starting at opened
		// level 31.
		Quest openLocation3Part1 = new CollectItemsQuest (OPEN_LOCATION3_PART1)
			.WithItemId (QuestItems.CUP)
			.WithItemCount (3)
			.WithLevelLimit(31)
			.WithTarget ("Quest.L3Q1.Target")
			.WithTitle ("Quest.L3Q1.Title")
			.WithMoneyReward (15)
			.WithNextQuest (OPEN_LOCATION3_PART2);
		
		// Accepting it starts a 60-minute delay, and completing it leads on to part 3.
		Quest openLocation3Part2 = new CollectItemsQuest (OPEN_LOCATION3_PART2)
			.WithItemId (QuestItems.LOG)
			.WithItemCount (1)
			.WithTarget ("Quest.L3Q2.Target")
			.WithTitle ("Quest.L3Q2.Title")
			.WithMoneyReward (15)
			.WithDelay (60)
			.WithNextQuest (OPEN_LOCATION3_PART3);

		Quest openLocation3Part3 = new CollectItemsQuest (OPEN_LOCATION3_PART3)
			.WithItemId (QuestItems.KNIFE)
			.WithItemCount (1)
			.WithTarget ("Quest.L3Q3.Target")
			.WithTitle ("Quest.L3Q3.Title")
			.WithMoneyReward (15)
			.WithDelay (120)
			.WithNextQuest (OPEN_LOCATION3_PART4);
		
		// Ends its chain: no next quest and no money reward, so the reward amount stays 0, but it
		// does carry an item reward.
		Quest openLocation3Part4 = new CollectItemsQuest (OPEN_LOCATION3_PART4)
			.WithItemId (QuestItems.TORCH)
			.WithItemCount (1)
			.WithTarget ("Quest.L3Q4.Target")
			.WithTitle ("Quest.L3Q4.Title")
			.WithDelay (180)
			.WithItemReward (QuestItems.SECOND_KEY);

		// Needs ten oranges, with the chain starting at opened level 46.
		Quest openLocation4Part1 = new CollectItemsQuest(OPEN_LOCATION4_PART1)
			.WithItemId(QuestItems.ORANGE)
			.WithItemCount(10)
			.WithLevelLimit(46)
			.WithTarget("Quest.L4Q1.Target")
			.WithTitle("Quest.L4Q1.Title")
			.WithMoneyReward(15)
			.WithNextQuest(OPEN_LOCATION4_PART2);

		Quest openLocation4Part2 = new CollectItemsQuest(OPEN_LOCATION4_PART2)
			.WithItemId(QuestItems.SPEAKER)
			.WithItemCount(1)
			.WithTarget("Quest.L4Q2.Target")
			.WithTitle("Quest.L4Q2.Title")
			.WithMoneyReward(15)
			.WithDelay(60)
			.WithNextQuest(OPEN_LOCATION4_PART3);

		Quest openLocation4Part3 = new CollectItemsQuest(OPEN_LOCATION4_PART3)
			.WithItemId(QuestItems.NEON)
			.WithItemCount(1)
			.WithTarget("Quest.L4Q3.Target")
			.WithTitle("Quest.L4Q3.Title")
			.WithMoneyReward(15)
			.WithDelay(120)
			.WithNextQuest(OPEN_LOCATION4_PART4);

		// Last part of the location 4 chain, with no next quest and an item reward.
		Quest openLocation4Part4 = new CollectItemsQuest(OPEN_LOCATION4_PART4)
			.WithItemId(QuestItems.GOLD_OWL)
			.WithItemCount(1)
			.WithTarget("Quest.L4Q4.Target")
			.WithTitle("Quest.L4Q4.Title")
			.WithDelay(180)
			.WithItemReward(QuestItems.THIRD_KEY);

		// Chain parts are listed in order, so activation by level meets each chain's first part
		// before its linked parts.
		IList<Quest> quests = new List<Quest> {
			openLocation2Part1
			, openLocation2Part2
			, openLocation3Part1
			, openLocation3Part2
			, openLocation3Part3
			, openLocation3Part4
			, openLocation4Part1
			, openLocation4Part2
			, openLocation4Part3
			, openLocation4Part4
		};
		return quests;
	}
}
