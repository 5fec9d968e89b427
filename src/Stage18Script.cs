/*
 * Lock assembly puzzle: parts from the inventory are placed on the lock one at a time, and a stack
 * records their order. Clicking the lock with nothing selected takes the top part back into the
 * inventory. When the stack matches parts, the lock object is hidden and the next door click opens
 * the doors, which hides the parts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Stage18Script : GameView
{
	/// <summary>
	/// A Stack enumerates the most recent push first, so SequenceEqual compares parts[0] with the
	/// last part placed. For example, for parts {A, B, C}, placing C, then B, then A matches.
	/// </summary>
	public GameObject[] parts;
	Stack<GameObject> stack;
	float previousPosition = 1.46f;
	/// <summary>
	/// Index of the top placed part, or -1 when the lock is empty. It picks the position from
	/// partsPositions and the sorting order, so at most three parts can be placed.
	/// </summary>
	int currentOrder = -1;

	Vector3[] partsPositions = new Vector3[]{ new Vector3 (-0.33f, 0.72f), new Vector3 (-0.41f, 0.84f), new Vector3 (-0.37f, 0.81f) };
	string[] names = new string[]{ "gear", "cover", "doorhandle" };
	private bool isGameOver;

	void Awake ()
	{
		stack = new Stack<GameObject> ();
	}

	public void OnWatchClick (EventData eventData)
	{
		eventData.EventObject.GetComponent<Rigidbody2D> ().isKinematic = false;
	}

	public void OnCoverClick (EventData eventData)
	{
		Rigidbody2D cover = eventData.EventObject.GetComponent<Rigidbody2D> ();
		// The first click drops a held cover by enabling physics. A later click freezes it and
		// picks it up only if the inventory has room.
		if (cover.isKinematic) {
			cover.isKinematic = false;
		} else if (!Inventory.IsFull ()) {
			cover.isKinematic = true;
			Inventory.AddItem (eventData.EventObject);
		}
	}

	public void OnCoverCollisionEnter (CollisionData eventData)
	{
		if (eventData.Collision.gameObject.name == "chair") {
			SoundManager.Instance.PlayItemFallSound ();
		}
	}

	public void OnItemClick (EventData eventData)
	{
		Inventory.AddItem (eventData.EventObject);
	}

	public void OnLockClick (EventData eventData)
	{
		// An empty selected-item string means nothing is selected.
		if (Inventory.GetSelectedItem ().Equals (string.Empty)) {
			if (stack.Count > 0) {
				AddToInventory (stack.Pop ());
			}
		} else {
			GameObject part = GetPartByName (Inventory.GetSelectedItem ());
			currentOrder++;
			AddOnLock (part);
			stack.Push (part);
			if (parts.SequenceEqual (stack)) {
				isGameOver = true;
				SoundManager.Instance.PlaySuccessSound ();
				eventData.EventObject.SetActive (false);
			} else {
				SoundManager.Instance.PlayClickSound ();
			}
		}
	}

	private void AddOnLock (GameObject part)
	{
		part.SetActive (true);
		part.transform.position = partsPositions [currentOrder];
		part.collider2D.enabled = false;
		part.transform.localRotation = Quaternion.identity;
		part.GetComponent<SpriteRenderer> ().sortingOrder = currentOrder;
		Inventory.RemoveSelectedItem ();
		LeanTween.scale (part, Vector3.one, 0.3f).setEase (LeanTweenType.easeOutBack);
	}

	private void AddToInventory (GameObject part)
	{
		Inventory.AddItem (part);
		// Keeps currentOrder in step with the stack after a part is taken back.
		currentOrder--;
	}

	public override void OnDoorClick (EventData eventData)
	{
		if (isDoorOpened) {
			base.OnDoorClick (eventData);
		} else if (isGameOver) {
			OpenDoors ();
		}
	}

	public override void OpenDoors ()
	{
		base.OpenDoors ();
		foreach (GameObject part in parts) {
			LeanTween.hide (part);
		}
	}

	GameObject GetPartByName (string name)
	{
		foreach (GameObject part in parts) {
			if (part.name.Equals (name)) {
				return part;
			}
		}
		// Returns null when no part has the given name.
		return null;
	}

	public void OnWheelDrag (EventData eventData)
	{

	}
}
