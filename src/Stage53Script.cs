/*
 * Twelve-lock puzzle. Each lock opened with a key taken from the box adds its tag to the user
 * input. Once all twelve are open, a door click checks the order against two accepted codes. It
 * then either opens the doors or restores every lock and clears the input.
 */
using UnityEngine;

public class Stage53Script : GameView
{
	// public
	public Sprite KeySprite;

	// private
	private GameObject[] locks;

	// privates vars
	private int numberOfLocks = 12;
	private string code1 = "alkbjcdiehgf";
	private string code2 = "labkcjidhefg";

	// Get all locks
	void Awake()
	{
		locks = new GameObject[numberOfLocks];

		for (int i = 0; i < numberOfLocks; i++)
			locks[i] = GameObject.Find("lock" + (i + 1).ToString());
	}

	// Click on box
	public void OnBoxClick(EventData eventData)
	{
		Inventory.AddItem("key", KeySprite);
	}

	// Click on any lock
	public void OnLockClick(EventData eventData)
	{
		if (Inventory.SelectedItemIs("key"))
		{
			SoundManager.Instance.PlayClickSound();
			Inventory.RemoveSelectedItem();

			LeanTween.hide(eventData.EventObject);

			// Disabling the collider stops the same lock from being entered twice. Reset turns the
			// collider back on.
			eventData.EventObject.GetComponent<BoxCollider2D>().enabled = false;
			ProcessUserInput(eventData.Tag);
		}
	}

	// Door is clicked
	public override void OnDoorClick(EventData eventData)
	{
		if (isDoorOpened)
			base.OnDoorClick(eventData);
		else  if (UserInputLength() == numberOfLocks)
		{
			// Only a full twelve-lock input is judged, and either of the two codes is accepted. A
			// wrong order re-enables all locks for a new try.
			if (IsPatternCompleted(code1) || IsPatternCompleted(code2))
				OpenDoors();
			else
				Reset();
		}
	}

	// Reset locks
	private void Reset()
	{
		foreach (GameObject lockObject in locks)
		{
			LeanTween.alpha(lockObject, 1f, 1f);
			lockObject.GetComponent<BoxCollider2D>().enabled = true;
		}

		ClearUserInput();
	}
}
