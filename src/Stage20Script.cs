/*
 * Wire-and-lamp puzzle: swiping the cover left moves it aside, and cutting both wires with the
 * nippers uses them up. The lamp can then be knocked aside, after which the key can be collected
 * and used on the door. Touching the key too early flashes the light and plays a fail sound.
 */
using UnityEngine;

public class Stage20Script : GameView
{
	public GameObject Light;

	int wiresCutCount;
	bool lampDeactivated;

	public void OnKeyClick(EventData data)
	{
		if (lampDeactivated) {
			GameObject key = data.EventObject;
			Inventory.AddItem (key);
		} else {
			// Cancelling the tween and resetting to white first keeps repeated early clicks from
			// stacking tints. The ping-pong tween then flashes toward pink with a repeat count of
			// 6.
			LeanTween.cancel (Light);
			Light.GetComponent<SpriteRenderer> ().color = Color.white;
			LeanTween.color (Light, new Color (1, 0.5f, 0.5f), 0.15f)
				.setLoopType (LeanTweenType.pingPong)
				.setRepeat (6);
			SoundManager.Instance.PlayFailSound ();
		}
	}

	public void OnLampClick(EventData data)
	{
		// The lamp reacts only after exactly two wires are cut.
		if (wiresCutCount == 2) {
			GameObject lamp = data.EventObject;
			LeanTween.rotateZ (lamp, 60f, 0.5f).setEase (LeanTweenType.easeOutBounce);
			lamp.collider2D.enabled = false;
			lampDeactivated = true;
			SoundManager.Instance.PlaySuccessSound ();
		}
	}

	public void OnWireClick(EventData data)
	{
		if (Inventory.SelectedItemIs ("Nippers")) {
			GameObject wire = data.EventObject;
			LeanTween.scale (wire, new Vector3 (0, 0.5f), 0.15f).setEase (LeanTweenType.easeInBack);
			LeanTween.alpha (wire, 0, 0.25f);
			wire.collider2D.enabled = false;
			wiresCutCount++;
			if (wiresCutCount == 2) {
				// The nippers are removed at the second cut, so they can't be selected for further
				// wire clicks.
				Inventory.RemoveSelectedItem ();
			}
			SoundManager.Instance.PlayClickSound ();
		}
	}

	public void OnNippersClick(EventData data)
	{
		GameObject nippers = data.EventObject;
		Inventory.AddItem (nippers);
	}

	public void OnCoverSwipe(SwipeData data)
	{
		if (data.direction == SwipeData.Direction.LEFT) {
			GameObject cover = data.EventObject;
			LeanTween.moveLocal (cover, cover.transform.localPosition + new Vector3 (-0.5f, 0.15f), 0.5f);
			LeanTween.scale (cover, new Vector3 (0.9f, 0.95f), 0.5f);
			cover.collider2D.enabled = false;
			SoundManager.Instance.PlaySuccessSound ();
		}
	}

	public override void OnDoorClick (EventData eventData)
	{
		base.OnDoorClick (eventData);
		if (Inventory.SelectedItemIs ("Key")) {
			Inventory.RemoveSelectedItem ();
			OpenDoors ();
		}
	}
}
