/*
 * After the base update, rotates each cell by 90 degrees per state step. When the doors open, all
 * sixteen cells are hidden.
 */
using UnityEngine;

public class Stage41Script : CellGameView {
	
	float _rotationStep = 90;
	int numberOfCells = 16;
	
	public override void UpdateCellImage (int cellIndex)
	{
		base.UpdateCellImage (cellIndex);
		GameObject cell = GameObject.Find (CellPrefix + (cellIndex + 1));
		// For example, state 2 gives a rotation of -180 degrees.
		LeanTween.rotateZ (cell, -CurrentCellsState[cellIndex] * _rotationStep, .15f);
	}
	
	public override void OpenDoors ()
	{
		base.OpenDoors();
		for (int i = 0; i < numberOfCells; i++ ) {
			LeanTween.hide(GameObject.Find(CellPrefix + (i + 1)));
		}

	}
}
