/*
 * Runs a drag puzzle where dragging the ring moves the rollet 1.4 times as far, and releasing the
 * ring tweens both back to their rest heights; all hints are required.
 */
using UnityEngine;
using SmartLocalization;

public class Stage21Script : CodeGameView
{
	private const float RingTopPosition = 3.22f;
	private const float RingBottomPosition = 0.67f;
	
	private GameObject rollet;
	private GameObject ring;
	private bool ballPlaced = false;
	private bool ballReachedTarget = false;
	private Vector3 rolletInitialPosition;
	
	void Awake()
	{
		rollet = GameObject.Find("rollet");
		rolletInitialPosition = rollet.transform.position;
		ring = GameObject.Find("ring");
		RequireAllHints = true;
	}
	
	public void OnRingStart(EventData eventData)
	{
		Singleton<SoundManager>.Instance.PlayClickSound();
	}
	
	public void OnRingMove(EventData eventData)
	{
		Vector3 delta = ring.GetComponent<DragTrigger>().Delta;
		// Example: a drag delta of (0, 0.5) moves the rollet by (0, 0.7).
		rollet.transform.position += delta * 1.4f;
	}
	
	public void OnRingRelease(EventData eventData)
	{
		ReleaseRing();
	}
	
	private void ReleaseRing()
	{
		// The ring's collider stays off until the rollet's one-second return tween completes, so
		// the ring cannot be grabbed again while they are still returning.
		ring.collider2D.enabled = false;
		LeanTween.moveY(ring, RingTopPosition, 0.5f).setEase(LeanTweenType.easeOutBack);
		LeanTween.moveY(rollet, rolletInitialPosition.y, 1f).setEase(LeanTweenType.easeOutQuart).setOnComplete(() => ring.collider2D.enabled = true);
	}
}
