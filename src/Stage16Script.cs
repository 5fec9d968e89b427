/*
 * Mechanical chain puzzle. The saw is collected, then used on the rope, where it reappears as a
 * draggable saw. Dragging it back and forth for 5 units of horizontal travel cuts the rope,
 * letting Load and Catch fall under physics. When Catch hits Floor the Gear becomes physical, and
 * once Rail reaches x ≥ 3.25 the gear is frozen and the doors open. Every frame, the rope line's
 * first point follows RopeConnection.
 */
using UnityEngine;

public class Stage16Script : GameView
{
	public GameObject Saw;

	public GameObject Gear;

	public GameObject Catch;

	public GameObject Load;

	public GameObject Rail;

	public GameObject Rope;

	public GameObject RopeConnection;

	LineRenderer ropeRenderer;

	const float SawMoveDistanceToCutRope = 5;

	float sawMoveDistance;

	protected override void Start ()
	{
		base.Start ();
		// Puts the rope line on the foreground sorting layer at order 10 so it draws above the
		// scene sprites.
		ropeRenderer = Rope.GetComponent<LineRenderer> ();
		ropeRenderer.sortingLayerName = "foreground";
		ropeRenderer.sortingOrder = 10;
	}

	public void OnPosterClick (EventData data)
	{
		GameObject poster = data.EventObject;
		poster.collider2D.enabled = false;
		LeanTween.alpha (poster, 0, 0.5f);
		SoundManager.Instance.PlayClickSound ();
	}

	public void OnSawClick (EventData data)
	{
		Inventory.AddItem (data.EventObject);
	}

	public void OnRopeClick (EventData data)
	{
		if (Inventory.SelectedItemIs (Saw.name)) {
			Inventory.RemoveSelectedItem ();
			// Turns the saw upright beside the rope and switches it from a clickable button to a
			// drag-driven object.
			Saw.renderer.sortingOrder = 5;
			Saw.transform.eulerAngles = new Vector3 (0, 0, 90);
			Saw.transform.position = new Vector3 (-1.51f, 1.11f);
			Saw.collider2D.enabled = true;
			Saw.GetComponent<ButtonScript> ().enabled = false;
			Saw.GetComponent<DragTrigger> ().enabled = true;
			Saw.SetActive (true);
			LeanTween.scale (Saw, Vector3.one, 0.2f).setEase (LeanTweenType.easeOutBack);
			SoundManager.Instance.PlaySuccessSound ();
		}
	}

	public void OnCatchCollide (CollisionData data)
	{
		if (data.Collision.collider.gameObject.name == "Floor") {
			Gear.rigidbody2D.isKinematic = false;
			Gear.collider2D.enabled = true;
		}
	}

	public void OnSawDrag (EventData data)
	{
		// Sums absolute X deltas over all drags, so moves both left and right count. For example,
		// ten drags of 0.5 reach 5.
		sawMoveDistance += System.Math.Abs (data.DragDelta.x);
		bool isSawColliderActive = data.EventObject.collider2D.enabled;
		if (sawMoveDistance >= SawMoveDistanceToCutRope && isSawColliderActive) {
			CutRope ();
			// Disabling the saw's collider marks the rope as cut, so later drags never cut it
			// again.
			data.EventObject.collider2D.enabled = false;
		}
	}

	private void CutRope ()
	{
		LeanTween.alpha (Saw, 0f, 0.15f);
		Load.rigidbody2D.isKinematic = false;
		Catch.rigidbody2D.isKinematic = false;
		SoundManager.Instance.PlayGearsSound ();
	}

	protected override void Update ()
	{
		base.Update ();
		Rope.GetComponent<LineRenderer> ().SetPosition (0, RopeConnection.transform.position);

		// This runs every frame; the isDoorOpened check keeps OpenDoors from repeating while Rail
		// stays past the threshold.
		if (Rail.transform.position.x >= 3.25f && !isDoorOpened) {
			Gear.rigidbody2D.isKinematic = true;
			OpenDoors ();
		}
	}

	public override void PassLevel ()
	{
		base.PassLevel ();
		LeanTween.hide (GameObject.Find ("Poster"));
		LeanTween.hide (GameObject.Find ("Saw"));
		LeanTween.hide (GameObject.Find ("Mechanics"));
	}
}
