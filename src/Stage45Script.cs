/*
 * Records button tags as input and opens the doors once IsPatternCompleted accepts the code.
 */
using UnityEngine;

public class Stage45Script : GameView {
	
	string code = "531402";
	public void OnButtonClick(EventData eventData) {
		Singleton<SoundManager>.Instance.PlayClickSound ();
		ProcessUserInput(eventData.Tag);
		if (IsPatternCompleted (code)) {
			OpenDoors();
		}
	}
}
