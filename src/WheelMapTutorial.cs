/*
 * Single phase that shows a wheel-map message, limits touches to the town's fortune wheel and
 * points near it. It then ends without waiting.
 */
using UnityEngine;
using System.Collections;

public class WheelMapTutorial : TutorialController
{
	private GameObject fortuneWheel;

	protected override void InitTutorial ()
	{
		DeclarePhases (new TutorialPhase(Phase1));
		fortuneWheel = GameObject.Find ("Map/HomeTown/FortuneWheel");
	}

	IEnumerator Phase1 ()
	{
		ShowMessage(Strings.Get("Storyline.WheelMap.1"), false, true, 1f);
		SetTouchableObject (fortuneWheel);
		ShowPointer(-0.3f, -1.1f);
		yield break;
	}
}
