/*
 * Rotates the object a full turn each second, looping forever.
 */
using UnityEngine;

public class SpinnerAnimation : MonoBehaviour
{
	void Start ()
	{
		LeanTween.rotateAroundLocal(gameObject, Vector3.back, 360f, 1).setLoopClamp();
	}
}
