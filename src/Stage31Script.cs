/*
 * Tapping cells highlights each cell while pressed and records its name as input. The doors open
 * once the recorded input completes the code pattern.
 */
using UnityEngine;
using SmartLocalization;

public class Stage31Script : GameView
{
	private string code = "74745275";
	
	public void OnCellClickUp(EventData eventData)
	{	
		eventData.EventObject.GetComponent<SpriteRenderer>().enabled = false;
	}
	
	public void OnCellClickDown(EventData eventData)
	{
		Singleton<SoundManager>.Instance.PlayClickSound();
		
		eventData.EventObject.GetComponent<SpriteRenderer>().enabled = true;
		ProcessUserInput(eventData.EventObject.name);
		
		// This is checked on every press, so the doors open on the press that finishes the
		// sequence.
		if (IsPatternCompleted(code))
			OpenDoors();
	}
}
