/*
 * Pair-matching on the children of the Stars object. The first click lights a star and records its
 * tag, and a second star with the same tag completes the pair. A star with a different tag flashes
 * half-lit, then every star and the pair count are reset. When pairs reach half the star count
 * (for example 3 with 6 stars), the level passes after half a second.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage12Script : GameView
{
	string CurrentGlowTag;

	List<GameObject> stars;

	int starsCompleteCount;

	protected override void Start ()
	{
		base.Start ();

		stars = new List<GameObject> ();

		GameObject root = GameObject.Find ("Stars");
		foreach (Transform child in root.transform) {
			stars.Add (child.gameObject);
		}
	}

	public void OnStarClick(EventData data)
	{
		// Clicks on a star that is still fading are ignored, so its mismatch flash can't be
		// interrupted mid-tween.
		if (LeanTween.isTweening (data.EventObject)) {
			return;
		}
		SoundManager.Instance.PlayClickSound ();

		if (CurrentGlowTag == null) {
			LeanTween.alpha (data.EventObject, 1.0f, 0.5f);
			data.EventObject.collider2D.enabled = false;
			CurrentGlowTag = data.Tag;
		} else if (data.Tag.Equals (CurrentGlowTag)) {
			LeanTween.alpha (data.EventObject, 1.0f, 0.5f);
			data.EventObject.collider2D.enabled = false;
			CurrentGlowTag = null;
			starsCompleteCount++;
			if (starsCompleteCount == stars.Count / 2) {
				LeanTween.delayedCall (0.5f, PassLevel);
			}
		} else {
			LeanTween.alpha (data.EventObject, 0.5f, 0.25f).setOnComplete (ResetStars);
		}
	}

	private void ResetStars()
	{
		foreach (GameObject star in stars) {
			LeanTween.cancel (star);
			LeanTween.alpha (star, 0, 0.25f);
			star.collider2D.enabled = true;
		}
		CurrentGlowTag = null;
		starsCompleteCount = 0;
	}

	public override void PassLevel ()
	{
		//Deactivate any glows
		ResetStars ();

		base.PassLevel ();
	}

}
