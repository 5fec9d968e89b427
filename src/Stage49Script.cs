/*
 * Runs a four-round cell puzzle. Each click advances a cell's state, and the cell moves down one
 * step per state. When the cells match the current round's code, that round's light fades in and
 * the next code applies. After the fourth light fades in, the doors open and user interaction is
 * disabled.
 */
using UnityEngine;
using System.Linq;

public class Stage49Script : CellGameView {
	
	int currentState = 0;
	GameObject[] lights;
	
	float startY = 3.442f, stepY = -0.626f;
	
	int[][] code = new int[][] {
		new int[] {1, 6, 0, 5},
		new int[] {6, 5, 0, 6},
		new int[] {6, 0, 6, 0},
		new int[] {3, 4, 6, 0}
	};
	
	int numberOfStates = 4;
	
	void Awake() {
		lights = new GameObject[numberOfStates];
		for (int i = 0; i < numberOfStates; i ++) {
			lights[i] = GameObject.Find ("light" + (i + 1 ));
		}
	}
	
	public override void UpdateCellImage (int cellIndex)
	{
		base.UpdateCellImage (cellIndex);
		GameObject cell = GameObject.Find (CellPrefix + (cellIndex + 1));
		int index = CurrentCellsState [cellIndex];
		// For example, state 2 places the cell at y = 3.442 + 2 × -0.626 = 2.19.
		LeanTween.moveLocalY (cell, startY + index * stepY, .15f);
	}

	public override bool IsCellsInCorrectState ()
	{
		if (currentState >= 0 && currentState < numberOfStates) {
			return CurrentCellsState.SequenceEqual (code [currentState]);
		} else {
			return false;
		}
	}
	
	public override void OnCellClick (EventData eventData)
	{
		int cellIndex = int.Parse (eventData.Tag) - 1;
		IncreaseCellState (cellIndex);
		if (IsCellsInCorrectState ()) {
			NextState();
			Singleton<SoundManager>.Instance.PlaySuccessSound();
		}
		
		Singleton<SoundManager>.Instance.PlayClickSound ();
	}
	
	void NextState () {
		LeanTween.alpha (lights[currentState], 1, 1).setOnComplete (() => {
			if (currentState == numberOfStates) {
				OpenDoors();
				DisableUserInteractions();
			}
		});
		
		// The counter rises before the fade ends, so the fourth light's callback sees 4 and opens
		// the doors.
		currentState ++ ;
	}

	public override void OpenDoors ()
	{
		base.OpenDoors();
		foreach (GameObject light in lights) {
			LeanTween.hide(light);
		}
	}
}
