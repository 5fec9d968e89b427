/*
 * Cell puzzle in which each state change also turns the cell half a turn after the base image
 * update. Opening the doors also slides the booth up.
 */
using UnityEngine;

public class Stage58Script : CellGameView
{
	public override void UpdateCellImage(int cellIndex)
	{
		base.UpdateCellImage(cellIndex);

		GameObject cell = GameObject.Find(CellPrefix + (cellIndex + 1).ToString());
		
		cell.transform.Rotate(new Vector3(0, 0, 180));
	}

	// Opens doors
	public override void OpenDoors()
	{
		base.OpenDoors();
		LeanTween.moveLocalY(GameObject.Find("booth"), 6.2f, 0.75f).setDelay(0.1f).setEase(LeanTweenType.easeOutExpo);
	}
}
