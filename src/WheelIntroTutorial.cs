/*
 * Shows two wheel-intro messages. After them, the storyline moves to the wheel-map phase, the
 * level-complete sound plays and the map scene loads.
 */
using UnityEngine;
using System.Collections;

public class WheelIntroTutorial : TutorialController
{
	protected override void InitTutorial ()
	{
		DeclarePhases (new TutorialPhase(Phase1));
	}

	IEnumerator Phase1 ()
	{
		ShowMultiMessage (new string[]{Strings.Get("Storyline.WheelIntro.1"),Strings.Get("Storyline.WheelIntro.2")}, () => {
			GameEngine.Instance.StoryLinePhase = StoryLine.WheelMap;
			SoundManager.Instance.PlayLevelCompleteSound();
			SceneManager.Instance.Load("MapScene");
		}, true, true, -1f);
		yield break;
	}
}
