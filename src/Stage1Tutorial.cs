/*
 * One-phase tutorial that points at the door and limits touches to it. It polls every 0.1 seconds
 * until the door opens, then ends.
 */
using UnityEngine;
using System.Collections;

public class Stage1Tutorial : TutorialController
{

	protected override void InitTutorial ()
	{
		DeclarePhases (new TutorialPhase(FirstPhase));
	}

	IEnumerator FirstPhase ()
	{
		SetTouchableObject (GameObject.Find ("Door"));
		ShowPointer (new Vector2 (0, 0.5f));
		while (!GameView.IsDoorOpened ()) {
			yield return new WaitForSeconds (0.1f);
		}
		EndTutorial ();
	}

}
