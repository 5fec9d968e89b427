/*
 * Clicking the picture lets physics drop it. A clicked key goes into the inventory and opens the
 * door when it is selected.
 */
using UnityEngine;
using SmartLocalization;

public class Stage3Script : GameView
{
    public void OnPictureClick(EventData eventData)
	{
		eventData.EventObject.GetComponent<Rigidbody2D>().isKinematic = false;
	}
	
	public void OnPictureFall(CollisionData collisionData)
	{
		Singleton<SoundManager>.Instance.PlayItemFallSound();
	}
	
	public void OnKeyClick(EventData eventData)
	{
		Debug.Log("OnKeyClick");
		Inventory.AddItem(eventData.EventObject);
	}
	
	public override void OnDoorClick(EventData eventData)
	{
		base.OnDoorClick(eventData);
		
		// The selected item must be named key, and it is removed from the inventory on use.
		if (Inventory.SelectedItemIs("key"))
		{
			Inventory.RemoveSelectedItem();
			OpenDoors();
		}
	}
}
