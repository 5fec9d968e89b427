/*
 * Floor-tile puzzle that requires all hints. The stick is collected and planted on a chosen tile.
 * Clicking the planted stick while the hammer is selected breaks that tile and returns the stick
 * to the inventory. Shaking is available only when a Knife is assigned; it drops the vase, and
 * when the vase hits the floor it becomes the broken vase and reveals the knife.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage19Script : CodeGameView
{
	public List<GameObject> Tiles;
	GameObject stick;
	GameObject selectedTile;

	public GameObject Knife;
	public GameObject BrokenVase;
	public GameObject Vase;
	public string Floor = "floor";

	private void Awake()
	{
		RequireAllHints = true;
	}

	protected override void Start ()
	{
		base.Start ();
		// Set in Start after base setup, so the shake option follows whether a Knife is assigned.
		IsShakeAvailable = Knife != null;
	}

	public void OnTileClick(EventData data)
	{
		GameObject tile = data.EventObject;
		if (Inventory.SelectedItemIs ("Stick") && Tiles.Contains (tile)) {
			Inventory.RemoveSelectedItem ();
			stick.transform.localScale = Vector3.one;
			stick.transform.position = tile.transform.position + new Vector3 (0, 0.3f);
			stick.collider2D.enabled = true;
			stick.SetActive (true);
			selectedTile = tile;
			SoundManager.Instance.PlayClickSound ();
		}
	}

	public void OnStickClick(EventData data)
	{
		// The first stick click only records and collects the stick. After that, a non-null stick
		// means it has already been picked up.
		if (stick == null) {
			stick = data.EventObject;
			Inventory.AddItem (stick);
		} else if (selectedTile != null && Inventory.SelectedItemIs ("Hammer")) {
			DestroyTile (selectedTile);
			Inventory.AddItem (stick);
			SoundManager.Instance.PlayItemFallSound ();
		}
	}

	public void OnHammerClick(EventData data)
	{
		Inventory.AddItem (data.EventObject);
	}

	private void DestroyTile (GameObject tile)
	{
		LeanTween.scale (tile, Vector3.one * 1.25f, 0.15f);
		LeanTween.alpha (tile, 0, 0.15f);
		// Removing the tile from Tiles stops the stick from being planted on it again.
		Tiles.Remove (tile);
	}

	protected override void OnShake ()
	{
		Vase.rigidbody2D.isKinematic = false;
		// Shaking works only once, because it switches itself off after releasing the vase.
		IsShakeAvailable = false;
	}

	public void OnVaseCollision (CollisionData eventData)
	{
		if (eventData.Collision.gameObject.name.Equals(Floor)) {
			Destroy (eventData.EventObject);
			BrokenVase.SetActive (true);
			SoundManager.Instance.PlayGlassBreakSound ();
			if (Knife != null) {
				Knife.renderer.enabled = true;
				Knife.collider2D.enabled = true;
			}
		}
	}
}
