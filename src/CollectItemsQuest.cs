using UnityEngine;

/// <summary>
/// The subclass builder methods return CollectItemsQuest, but the base ones return Quest, so call
/// these first in a chain.
/// </summary>
public class CollectItemsQuest : Quest 
{
	public string ItemId;
	/// <summary>
	/// ProvideReward consumes exactly this many; any extra items stay in the inventory.
	/// </summary>
	public int ItemCount;//Count of items which should be collected to complete a quest

	public CollectItemsQuest(string ID):base(ID) 
	{

	}

	public CollectItemsQuest WithItemId(string itemId)
	{
		this.ItemId = itemId;
		return this;
	}

	public CollectItemsQuest WithItemCount(int itemCount)
	{
		this.ItemCount = itemCount;
		return this;
	}
}
