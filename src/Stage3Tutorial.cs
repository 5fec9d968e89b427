/*
 * Runs a one-phase tutorial that points at the picture and lets only it be touched. It polls every
 * 0.1 s until the picture's rigidbody is no longer kinematic, as Stage3Script's picture click sets
 * it, then ends.
 */
using UnityEngine;
using System.Collections;

public class Stage3Tutorial : TutorialController 
{
	private GameObject picture;

	protected override void InitTutorial ()
	{
		DeclarePhases(new TutorialPhase[]{FirstPhase});
		picture = GameObject.Find("picture");
	}

	private IEnumerator FirstPhase()
	{
		SetTouchableObject(picture);
		ShowPointer(new Vector2(-1.88f, 1.86f));

		var pictureRigidbody = picture.GetComponent<Rigidbody2D>();
		while(pictureRigidbody.isKinematic)
		{
			yield return new WaitForSeconds(0.1f);
		}

		EndTutorial();
	}
}
