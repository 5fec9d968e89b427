/*
 * Three-phase tutorial on using the inventory. It points at the key until it is in the inventory,
 * then at the first slot until the key is selected, then at the door until it opens. Each phase
 * polls every 0.1 seconds before moving on.
 */
using UnityEngine;
using System.Collections;

public class Stage2Tutorial : TutorialController
{
	private Inventory inventory;
	private GameObject key;
	private GameObject door;
	private GameObject inventorySlot;

	protected override void InitTutorial ()
	{
		DeclarePhases (new TutorialPhase(FirstPhase), new TutorialPhase(SecondPhase), new TutorialPhase(ThirdPhase));
		key = GameObject.Find ("Key");
		door = GameObject.Find ("Door");
		inventory = GameObject.Find ("Inventory").GetComponent<Inventory>();
		// These lookups happen once, so the key, door and inventory slot must exist when the
		// tutorial starts.
		inventorySlot = inventory.transform.FindChild ("Slots/Slot1").gameObject;
	}

	IEnumerator FirstPhase()
	{
		ShowPointer ((Vector2)key.transform.position);
		SetTouchableObject (key);
		while (!inventory.ContainsItem (key.name)) {
			yield return new WaitForSeconds (0.1f);
		}
		NextTutorialPhase ();
	}

	IEnumerator SecondPhase()
	{
		ShowPointer ((Vector2)inventorySlot.transform.position);
		SetTouchableObject (inventorySlot);
		while (!inventory.SelectedItemIs (key.name)) {
			yield return new WaitForSeconds (0.1f);
		}
		NextTutorialPhase ();
	}

	IEnumerator ThirdPhase()
	{
		ShowPointer ((Vector2)door.transform.position);
		SetTouchableObject (door);
		while (!GameView.IsDoorOpened ()) {
			yield return new WaitForSeconds (0.1f);
		}
		EndTutorial ();
	}
}
