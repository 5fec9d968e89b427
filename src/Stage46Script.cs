/*
 * Clicking a domino advances its tile state. The twelve tiles are then summed as two halves of
 * six, each tile counting its state plus one. The doors open when the halves total 22 and 15, and
 * opening also hides the tiles and the booth.
 */
using UnityEngine;

public class Stage46Script : GameView {
	TileScript[] dominos;
	int numberOfDominos = 12;
	
	int firstSum = 22;
	int secondSum = 15;
	
	void Awake() {
		dominos = new TileScript[numberOfDominos];
		for (int i = 0; i < numberOfDominos; i++) {
			dominos[i] = GameObject.Find ("dot" + (i + 1)).GetComponent<TileScript> ();
		}
	}
	
	public void OnDominoClick(EventData eventData) {
		eventData.EventObject.GetComponent<TileScript> ().NextState ();
		Singleton<SoundManager>.Instance.PlayClickSound ();
		CheckWin ();
	}
	
	void CheckWin() {
		int firstHalfSum = 0;
		for (int i = 0; i < numberOfDominos / 2; i ++) {
			// A tile in state 0 adds 1, so six tiles all in state 0 give 6.
			firstHalfSum += dominos[i].GetState () + 1;
		}
		int secondHalfSum = 0;
		for (int i = numberOfDominos / 2; i < numberOfDominos; i ++) {
			secondHalfSum += dominos[i].GetState () + 1;
		}
		
		if (firstHalfSum == firstSum && secondHalfSum == secondSum) {
			OpenDoors();
		}
	}
	
	public override void OpenDoors ()
	{
		base.OpenDoors ();
		foreach (TileScript domino in dominos) {
			LeanTween.hide(domino.gameObject);
		}
		LeanTween.hide(GameObject.Find ("booth"));
	}
}
