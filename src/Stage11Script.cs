/*
 * Laser puzzle: dragging the control re-aims and stretches both lasers from the control3 position
 * to each laser. A laser resting on a prisoner marks that prisoner's tile state 1, and leaving
 * sets it back to 0. Once every prisoner is lit, the doors open and the lasers, prisoners and
 * controls are hidden a second later. Clicking the case reveals it and the Key if one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage11Script : GameView
{
	List<GameObject> lasers;
	GameObject control;
	List<GameObject> prisoners;

	/// <summary>
	/// Prisoners are looked up by the names prisoner1 to prisonerN, so this count must match the
	/// scene objects.
	/// </summary>
	int numberOfPrisoners = 4;

	public GameObject Key;

	void Awake()
	{
		control = GameObject.Find ("control3");
		lasers = new List<GameObject> ();
		lasers.Add (GameObject.Find ("lazer1"));
		lasers.Add (GameObject.Find ("lazer2"));
		foreach (GameObject laser in lasers) {
			UpdateLaserState (laser);
		}
		prisoners = new List<GameObject> ();
		for (int i = 0; i < numberOfPrisoners; i++) {
			prisoners.Add (GameObject.Find ("prisoner" + (i + 1)));
		}
	}

	/// <summary>
	/// Runs for each frame a laser overlaps a collider, so the win is detected the moment the last
	/// prisoner is lit.
	/// </summary>
	public void OnLaserTriggerStay(HitData hitData)
	{
		if (hitData.Collider.tag == "prisoner") {
			hitData.Collider.gameObject.GetComponent<TileScript> ().SetState (1);
			CheckWin ();
		}
	}

	public void OnLaserTriggerExit(HitData hitData)
	{
		if (hitData.Collider.tag == "prisoner") {
			hitData.Collider.gameObject.GetComponent<TileScript> ().SetState (0);
		}
	}

	public void OnControlBeginDrag(EventData eventData)
	{
		SoundManager.Instance.PlayClickSound ();
	}

	public void OnControlDrag(EventData eventData)
	{
		foreach (GameObject laser in lasers) {
			UpdateLaserState (laser);
		}
	}

	/// <summary>
	/// Atan2 gives the direction from the control to the laser, with 0° along +X. Adding 90 and
	/// wrapping into 0–360 turns the laser's local Y axis back toward the control. For example, a
	/// laser straight above the control gives 90 + 90 = 180.
	/// </summary>
	private void UpdateLaserState(GameObject laser)
	{
		Vector2 pos = control.transform.position;
		float dx = laser.transform.position.x - pos.x;
		float dy = laser.transform.position.y - pos.y;
		float angleInRad = Mathf.Atan2 (dy, dx);
		float angleInDeg = angleInRad * Mathf.Rad2Deg;
		float angle = angleInDeg + 90;
		angle = (angle + 360) % 360; 
		laser.transform.localEulerAngles = new Vector3 (0, 0, angle);
		//Scale laser
		float distance = Vector3.Distance (laser.transform.position, control.transform.position);
		Vector3 localScale = laser.transform.localScale;
		// Y scale is the distance times 100, so a distance of 0.03 units gives a Y scale of 3.
		localScale.y = distance * 100; 
		laser.transform.localScale = localScale;
	}

	/// <summary>
	/// A single prisoner still at state 0 blocks the win. The IsDoorOpened check stops OpenDoors
	/// and the delayed hide from repeating while lasers keep touching prisoners every frame.
	/// </summary>
	private void CheckWin()
	{
		bool win = true;
		foreach (GameObject prisoner in prisoners) {
			if (prisoner.GetComponent<TileScript> ().GetState () == 0) {
				win = false; 
				break;
			}
		}
		if (win && !IsDoorOpened ()) {
			OpenDoors ();
			Invoke ("HideObjects", 1.0f);
		}
	}

	private void HideObjects()
	{
		foreach (GameObject laser in lasers) {
			LeanTween.hide (laser);
		}
		foreach (GameObject prisoner in prisoners) {
			LeanTween.hide (prisoner);
		}
		// Hides control1 to control3 by name, not only the control3 that drives the lasers.
		for (int i = 0; i < 3; i++) {
			LeanTween.hide (GameObject.Find ("control" + (i+1)));
		}
	}

	public void OnCaseClick(EventData data)
	{
		data.EventObject.renderer.enabled = true;
		if (Key != null) {
			Key.renderer.enabled = true;
			Key.collider2D.enabled = true;
		}
		SoundManager.Instance.PlayClickSound ();
	}

	/// <summary>
	/// When passing the level, the puzzle objects are hidden at once instead of after the
	/// one-second win delay.
	/// </summary>
	public override void PassLevel ()
	{
		base.PassLevel ();
		HideObjects ();
	}
}
