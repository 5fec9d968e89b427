/*
 * Runs a pin-placement puzzle. Each drag end snaps the dragged pin to the nearest board cell and
 * records whether that pin now sits on its target cell. When all four pins are right, the key is
 * released to fall by physics. Clicking the key adds it to the inventory and slides the board
 * away. Using the key on the door opens the doors.
 */
using UnityEngine;

public class Stage34Script : GameView {
	 float boardStartX = -2.775f;
	 float boardStartY = 1.727f;
	 float cellSize = .35f;
	
	/// <summary>
	/// Target cells, indexed by the pin number in the drag tag. Cell y grows upward from the
	/// board's start point, so cells below it are negative.
	/// </summary>
	Vector2[] rightPlaces = new Vector2[] {
		new Vector2(5, 0), new Vector2(5, -3), new Vector2(8, -3), new Vector2(0, -3)
	};
	
	/// <summary>
	/// Pin 2 starts counted as placed, but dragging it anywhere else clears its flag.
	/// </summary>
	bool[] rightPlacesStates = new bool[] {
		false, false, true, false
	};
	
	public void OnDragEnd (EventData eventData) {
		// Rounding picks the nearest cell. For example, a local x of -1.0 gives (-1.0 + 2.775) /
		// .35 ≈ 5.07, which is cell 5.
		int xInCell = Mathf.RoundToInt((eventData.EventObject.transform.localPosition.x - boardStartX) / cellSize);
		int yInCell = Mathf.RoundToInt((eventData.EventObject.transform.localPosition.y - boardStartY) / cellSize);

		int pinIndex = int.Parse (eventData.Tag);
		Vector2 rightPlace = rightPlaces[pinIndex];
		if (rightPlace.Equals (new Vector2(xInCell, yInCell))) {
			rightPlacesStates[pinIndex] = true;
		} else {
			rightPlacesStates[pinIndex] = false;
		}
		
		float newX = xInCell * cellSize + boardStartX;
		float newY = yInCell * cellSize + boardStartY;
		eventData.EventObject.transform.localPosition = new Vector2 (newX, newY);

		Singleton<SoundManager>.Instance.PlayClickSound ();

		CheckWin ();
	}
	
	void CheckWin() {
		bool win = true;
		foreach (bool state in rightPlacesStates) {
			if (!state) {
				win = false;
				break;
			}
		}
		if (win) {
			GameObject.Find("Key").GetComponent<Rigidbody2D>().isKinematic = false;
		}
	}
	
	public void OnKeyEnter(CollisionData data) {
		Singleton<SoundManager>.Instance.PlayKeyFallSound ();
	}
	
	public void OnKeyClick(EventData eventData) {
		eventData.EventObject.GetComponent<Rigidbody2D> ().isKinematic = true;
		eventData.EventObject.GetComponent<BoxCollider2D> ().enabled = false;
		Inventory.AddItem (eventData.EventObject);
		LeanTween.moveLocalX (GameObject.Find ("board"), -4.45f, 1f).setEase (LeanTweenType.easeInBack);
	}
	
	public override void OnDoorClick (EventData eventData) {
		if (isDoorOpened) {
			base.OnDoorClick(eventData);
		}
		else if (Inventory.SelectedItemIs("Key")) {
			Inventory.RemoveSelectedItem();
			OpenDoors();
		}
	}
	
	public override void OpenDoors () {
		base.OpenDoors ();
		LeanTween.moveLocalX (GameObject.Find ("board"), -4.45f, 1f).setEase (LeanTweenType.easeInBack);
		// The key is already gone from the scene when it was taken and used on the door.
		GameObject key = GameObject.Find("Key");
		if (key != null) key.SetActive(false);
	}
}
