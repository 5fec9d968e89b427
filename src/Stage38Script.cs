/*
 * Checks picture clicks row by row against a four-row table. A click is accepted if its object
 * name matches one of the current row's three names and IsPatternCompleted is false for it. Every
 * three accepted clicks move to the next row, and finishing four rows opens the doors. A rejected
 * click plays a fail sound and clears all input.
 */
using UnityEngine;
using System;

public class Stage38Script : GameView {
	int currentCodeIndex = 0;
	
	string[,] code = new string[,] {
		{"b", "l", "p"},
		{"e", "i", "m"},
		{"h", "j", "o"},
		{"c", "g", "n"}
	};
	
	int endCodeIndex = 4;
	
	public void OnPictureClick(EventData eventData) {
		// All rows are done once the door is open.
		if (isDoorOpened)
			return;
		Singleton<SoundManager>.Instance.PlayClickSound ();
		string inputName = eventData.EventObject.name;
		if (IsLegalInput(inputName)) {
			ProcessUserInput (inputName);
			// The row is derived from the input length: a length of 6 gives row 6 / 3 = 2.
			currentCodeIndex = UserInputLength () / 3;
			if (currentCodeIndex == endCodeIndex){
				OpenDoors();
			}
		} else {
			Singleton<SoundManager>.Instance.PlayFailSound ();
			ResetInput ();
		}
	}
	
	bool IsLegalInput(string input) {
		bool isLegal = false;
		for (int i = 0; i < code.GetLength (1); i++) {
			if (code [currentCodeIndex, i].Equals (input)) {
				isLegal = true;
				break;
			}
		}
		
		return isLegal && !IsPatternCompleted (input);
	}
	
	void ResetInput() {
		currentCodeIndex = 0;
		ClearUserInput ();
	}
}
