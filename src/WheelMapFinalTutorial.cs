/*
 * Shows three final wheel-map messages, then moves the storyline to the inn-intro phase and loads
 * Stage10Scene. The coroutine ends at once and leaves this to the message callback.
 */
using UnityEngine;
using System.Collections;

public class WheelMapFinalTutorial : TutorialController
{
	protected override void InitTutorial ()
	{
		DeclarePhases (new TutorialPhase(Phase1));
	}

	IEnumerator Phase1 ()
	{
		ShowMultiMessage (new string[]{Strings.Get("Storyline.WheelMapFinal.1"),Strings.Get("Storyline.WheelMapFinal.2"),Strings.Get("Storyline.WheelMapFinal.3")}, () => {
			GameEngine.Instance.StoryLinePhase = StoryLine.InnIntro;
			SceneManager.Instance.Load("Stage10Scene");
		}, true, true, 1f);
		yield break;
	}
}
