/*
 * Each button click adds its tag to the input, and the doors open once the input completes the
 * code.
 */
using UnityEngine;

public class Stage54Script : GameView 
{
	// private 
	private string code = "123456789";
	
	// Button is clicked
	public void OnButtonClick(EventData eventData)
	{
		SoundManager.Instance.PlayClickSound();

		ProcessUserInput(eventData.Tag);
		
		if (IsPatternCompleted(code))
			OpenDoors();
	}
}
