/*
 * Shaking lets the vase fall by physics and turns further shakes off. When the vase hits the
 * floor, it is replaced by the broken vase and the key appears. Clicking the door with the key
 * selected opens the doors.
 */
using UnityEngine;

public class Stage4Script : GameView {
	public GameObject Key, BrokenVase, Vase;
	
	string floor = "floor";
	
	public void OnVaseCollision(CollisionData eventData) {
		if (eventData.Collision.gameObject.name == floor) {
			Destroy(eventData.EventObject);
			BrokenVase.SetActive(true);
			Key.SetActive(true);
			Singleton<SoundManager>.Instance.PlayGlassBreakSound();
		}
	}
	
	public void OnKeyClick(EventData eventData) {
		Inventory.AddItem (eventData.EventObject);
	}
	
	public override void OnDoorClick (EventData eventData) {
		base.OnDoorClick (eventData);
		if (Inventory.SelectedItemIs ("Key")) {
			OpenDoors ();
			Inventory.RemoveSelectedItem ();
		}
	}

    protected override void OnShake()
    {
        Vase.GetComponent<Rigidbody2D>().isKinematic = false;
        IsShakeAvailable = false;
    }
}
