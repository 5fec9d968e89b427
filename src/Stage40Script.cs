/*
 * Clicking the plafond disables its collider and rotates it a quarter turn. When the rotation
 * ends, the cover is left to fall by physics, and its hitting the floor plays a fall sound.
 */
using UnityEngine;

public class Stage40Script : CodeGameView {
	public GameObject Cover, Owl;
	
	public void OnPlafondClick(EventData data) {
		if (Owl == null) return;
		
		data.EventObject.collider2D.enabled = false;
		LeanTween.rotateZ(data.EventObject, -90, .5f)
			.setOnComplete(() => {
				Cover.rigidbody2D.isKinematic = false;
		});
		Singleton<SoundManager>.Instance.PlayClickSound();
	}
	
	public void OnCoverEnter(CollisionData data) {
		if (data.Collision.gameObject.name.Equals("floor"))
			Singleton<SoundManager>.Instance.PlayItemFallSound ();
	}
}
