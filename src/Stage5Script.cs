/*
 * Tilting the device pushes the bus sideways by physics on each fixed step. Clicking the door with
 * the key selected opens the doors.
 */
using UnityEngine;

public class Stage5Script : GameView {
	
	bool isBusMoved;
	GameObject bus;
	
	float busFinalX = -.33f;
	float forceSpeed = 10;
	
	void Awake() {
		bus = GameObject.Find ("VW");
	}
	
	void FixedUpdate() {
		// Acceleration x is scaled by 10, so a tilt of 0.5 pushes with a force of 5.
		bus.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Input.acceleration.x * forceSpeed, 0));
	}
	
	public void OnKeyClick(EventData eventData) {
		Inventory.AddItem (eventData.EventObject);
	}
	
	public override void OnDoorClick (EventData eventData)
	{
		base.OnDoorClick (eventData);
		if (Inventory.SelectedItemIs ("Key")) {
			OpenDoors();
			Inventory.RemoveSelectedItem ();
		}
	}
}
