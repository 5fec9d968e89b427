/*
 * Stick-drop level. Releasing a drag hands the stick over to physics. If it is released at or
 * above upStickY, it is drawn in front, grows slightly, and the two blocks stop colliding so it
 * can fall past them. Hitting the floor opens the doors. While the door is still closed, a stick
 * that comes to rest becomes draggable again.
 */
using UnityEngine;

public class Stage8Script : GameView
{
	// private
	private GameObject leftBlock;
	private GameObject rightBlock;
	private GameObject stick;

	private float downStickY = 1.116f;
	private float upStickY = 1.462823f;
	private float fallTime = 1f;

	void Awake()
	{
		leftBlock = GameObject.Find("1");
		rightBlock = GameObject.Find("2");
		stick = GameObject.Find("stick");
	}

	// Stick is ended dragging
	public void OnStickEndDrag(EventData eventData)
	{
		// If stick is up
		if (eventData.EventObject.transform.position.y >= upStickY)
		{
			// Change sort order
			eventData.EventObject.GetComponent<SpriteRenderer>().sortingOrder = 10;
			
			// Scale
			LeanTween.scale(eventData.EventObject, new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
			
			leftBlock.GetComponent<BoxCollider2D>().enabled = false;
			rightBlock.GetComponent<BoxCollider2D>().enabled = false;
		}

		// Wherever it is released, the stick becomes a dynamic body. Dragging stays off until
		// FixedUpdate finds the stick sleeping.
		eventData.EventObject.GetComponent<Rigidbody2D>().isKinematic = false;

		stick.GetComponent<DragTrigger>().enabled = false;
	}

	// If stick collides with something
	public void OnStickCollisionEnter(CollisionData collisionData)
	{
		// The IsDoorOpened check stops later floor hits from opening the doors and playing the
		// sound again.
		if (collisionData.Collision.gameObject.name == "floor" && !IsDoorOpened())
		{
			OpenDoors();

			SoundManager.Instance.PlayItemFallSound();

			stick.GetComponent<DragTrigger>().enabled = false;
		}
	}

	public void FixedUpdate()
	{
		// Runs every physics step. Once the door is open, the stick stays non-kinematic and cannot
		// be dragged.
		if (stick.GetComponent<Rigidbody2D>().IsSleeping() && !IsDoorOpened())
		{
			stick.GetComponent<Rigidbody2D>().isKinematic = true;
			stick.GetComponent<DragTrigger>().enabled = true;
		}
	}

	// Opens doors and hide stick
	public override void PassLevel()
	{
		base.PassLevel();
		LeanTween.hide(stick);
	}

	public void OnInfoPopupClose()
	{
		// Hides the inventory panel 3 s after the info popup closes.
		LeanTween.delayedCall(3, () => {
			Inventory.HidePanel();
		});
	}
}
