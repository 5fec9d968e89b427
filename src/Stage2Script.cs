/*
 * Key-and-door stage: the key is collected, and clicking the door while it is selected uses it up
 * and opens the doors.
 */
using UnityEngine;

public class Stage2Script : GameView
{
	public void OnKeyClick(EventData data)
	{
		Inventory.AddItem (data.EventObject);
	}

	public override void OnDoorClick(EventData eventData)
	{
		base.OnDoorClick (eventData);
		if (Inventory.SelectedItemIs ("Key")) {
			Inventory.RemoveSelectedItem ();
			OpenDoors ();
		}
	}

}
