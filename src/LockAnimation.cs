/*
 * Idle animation for a flying lock. The object bobs up 0.75 units and back, and both wings flap in
 * opposite directions with a shared random period. After a random 7.5 to 12.5 second delay, the
 * face turns half a turn and then, 3.5 seconds later, another half turn.
 */
using System;
using UnityEngine;

public class LockAnimation : MonoBehaviour
{
	public GameObject Face;
	public GameObject LeftWing;
	public GameObject RightWing;
	
	private void Start()
	{
		LeanTween.moveLocalY(gameObject, transform.localPosition.y + 0.75f, UnityEngine.Random.Range(1.75f, 2.25f)).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
		float time = UnityEngine.Random.Range(0.175f, 0.225f);
		LeanTween.rotateAroundLocal(this.LeftWing, Vector3.back, -40f, time).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
		LeanTween.rotateAroundLocal(this.RightWing, Vector3.back, 40f, time).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
		LeanTween.delayedCall(UnityEngine.Random.Range(7.5f, 12.5f), new Action(delegate()
		{
			LeanTween.rotateAroundLocal(this.Face, Vector3.back, 180f, 2.5f).setEase(LeanTweenType.easeInOutElastic);
			LeanTween.rotateAroundLocal(this.Face, Vector3.back, 180f, 2.5f).setEase(LeanTweenType.easeInOutElastic).setDelay(3.5f);
		})).setLoopClamp();
	}
}
