/*
 * Each time the object is enabled, this cancels its tweens and resets the z rotation to 0. It then
 * spins one full turn that speeds up and loops constant-speed turns forever. Speed is in degrees
 * per second, so 180 gives two-second turns.
 */
using UnityEngine;

public class CrossRotation : MonoBehaviour
{
	public float Speed = 180f;
	
	private void OnEnable()
	{
		LeanTween.cancel(gameObject);
		Vector3 localEulerAngles = gameObject.transform.localEulerAngles;
		localEulerAngles.z = 0f;
		gameObject.transform.localEulerAngles = localEulerAngles;
		LeanTween.rotateAroundLocal(gameObject, Vector3.back, 360f, 360f / this.Speed).setEase(LeanTweenType.easeInSine).setOnComplete(delegate()
		{
			LeanTween.rotateAroundLocal(gameObject, Vector3.back, 360f, 360f / this.Speed).setRepeat(-1);
		});
	}
}
