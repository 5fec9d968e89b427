/*
 * After the base update, rotates each cell by 72 degrees per state step. When the doors open,
 * cells 1 to 3 and the ring are hidden.
 */
using UnityEngine;

public class Stage48Script : CellGameView {
	
	float _rotationStep = 72;
	
	public override void UpdateCellImage (int cellIndex)
	{
		base.UpdateCellImage (cellIndex);
		GameObject cell = GameObject.Find (CellPrefix + (cellIndex + 1));
		LeanTween.rotateZ (cell, -CurrentCellsState[cellIndex] * _rotationStep, .15f);
	}

	public override void OpenDoors ()
	{
		base.OpenDoors();
		for (int i = 1; i <= 3; i ++)
			LeanTween.hide(GameObject.Find (CellPrefix + i));
		LeanTween.hide (GameObject.Find ("ring"));

	}
}
