/*
 * Clicking a circle on the board turns it a quarter turn and adds its tag to the input. Matching
 * Code plays the success sound and opens the doors.
 */
using UnityEngine;

public class Stage59Script : GameView
{
	// private
	const string Code = "1111111111112223333444444444";
	
	// Circle on sticky board is clicked
	public void OnCircleClick(EventData data)
	{
		// Clicks while the circle is still turning are ignored, so each quarter turn records
		// exactly one input.
		if (LeanTween.isTweening(data.EventObject))
			return;

		SoundManager.Instance.PlayClickSound();
		
		GameObject circle = data.EventObject;
		LeanTween.rotateAroundLocal(circle, Vector3.back, 90, 0.2f).setEase(LeanTweenType.easeInOutSine);
		
		ProcessUserInput(data.Tag);
		
		if (IsPatternCompleted(Code))
		{
			SoundManager.Instance.Success.Play();
			OpenDoors();
		}
	}
}
