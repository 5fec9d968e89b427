/*
 * Two-phase tutorial for a code level. The first phase flashes a highlight and a digit hint over
 * four spots, then points at the code toggle button and waits until the code tab is open. The
 * second phase waits for the tab to close. It ends the tutorial if the door is open and otherwise
 * starts the first phase again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage6Tutorial : TutorialController 
{
	private const float digitAlpha = 0.35f;

	private CodeGameView codeGameView;
	private GameObject digitEight;
	private GameObject digitTwo;

	protected override void InitTutorial()
	{
		DeclarePhases(new TutorialPhase(FirstPhase), new TutorialPhase(SecondPhase));

		codeGameView = GameView as CodeGameView;

		GameObject tutorialStuffObject = GameObject.Find("TutorialStuff");

		digitEight = tutorialStuffObject.transform.FindChild("eight").gameObject;
		digitTwo = tutorialStuffObject.transform.FindChild("two").gameObject;
	}

	private IEnumerator FirstPhase()
	{
		EnableRaycastersRestriction(true);

		ShowHighlight(new Vector3(-1.81f, 2.06f), 0.6f);
		ShowDigit(digitEight);

		yield return new WaitForSeconds(1.25f);

		HideHighlight();

		// digitAlpha also serves as the pause between highlights, 0.35 s.
		yield return new WaitForSeconds(digitAlpha);

		ShowHighlight(new Vector3(1.64f, 2.33f), 0.6f);
		ShowDigit(digitEight);

		yield return new WaitForSeconds(1.25f);

		HideHighlight();

		yield return new WaitForSeconds(digitAlpha);

		ShowHighlight(new Vector3(-0.66f, -1.19f), 0.6f);
		ShowDigit(digitTwo);

		yield return new WaitForSeconds(1.25f);

		HideHighlight();

		yield return new WaitForSeconds(digitAlpha);

		ShowHighlight(new Vector3(1.24f, -1.53f), 0.75f);
		ShowDigit(digitTwo);

		yield return new WaitForSeconds(1.25f);

		HideHighlight();

		ShowPointer(-1.78f, 0.64f);
		
		// The raycaster restriction turned on at the start of this phase stays on until
		// SecondPhase turns it off, which is while the player types the code.
		SetTouchableObject(GameObject.Find("Code Toggle Button"));

		// Polls every 0.1 s instead of every frame.
		while (!codeGameView.IsCodeTabActive())
			yield return new WaitForSeconds(0.1f);

		NextTutorialPhase();
	}

	private IEnumerator SecondPhase()
	{
		EnableRaycastersRestriction(false);

		while (codeGameView.IsCodeTabActive())
			yield return new WaitForSeconds(0.1f);

		if (GameView.IsDoorOpened())
			EndTutorial();
		else 
			SetTutorialPhase(new TutorialPhase(FirstPhase));
	}

	private void ShowDigit(GameObject digitObject)
	{
		digitObject.GetComponent<SpriteRenderer>().SetAlpha(0);

		digitObject.SetActive(true);
		// The digit starts at alpha 0 and ping-pongs toward 0.35 with 0.8 s legs, looping twice.
		LeanTween.alpha(digitObject, digitAlpha, 0.8f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().setLoopCount(2);
	}
}
