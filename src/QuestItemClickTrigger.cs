using UnityEngine;

public class QuestItemClickTrigger : ClickTrigger
{
	public string ItemId;
	public string QuestId;
	/// <summary>
	/// Public fields are set per instance; ShouldDestroy defaults to true.
	/// </summary>
	public bool ShouldDestroy = true;//If the item shouldn't be removed after pickup we should uncheck this
}
