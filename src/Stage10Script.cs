/*
 * Button puzzle: each click plays a sound and passes its tag to the base pattern check, and the
 * doors open once the input matches Code.
 */
using UnityEngine;

public class Stage10Script : GameView
{
	const string Code = "153";

	public void OnBtnClick(EventData data)
	{
		SoundManager.Instance.Click.Play ();
		ProcessUserInput (data.Tag);
		if (IsPatternCompleted (Code)) {
			OpenDoors ();
		}
	}
}
