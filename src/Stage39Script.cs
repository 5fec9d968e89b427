/*
 * Records each button's object name as input and opens the doors once IsPatternCompleted accepts
 * the code.
 */
using UnityEngine;

public class Stage39Script : GameView {
	string code = "abdhpfl";
	
	public void OnButtonClick(EventData eventData) {
		Singleton<SoundManager>.Instance.PlayClickSound ();
		ProcessUserInput(eventData.EventObject.name);
		if (IsPatternCompleted (code)) {
			OpenDoors();
		}
	}
}
