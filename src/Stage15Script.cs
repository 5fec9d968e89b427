/*
 * Cell puzzle where each cell also slides down 0.4 units per state from its initial Y. For
 * example, state 2 lowers it by 0.8.
 */
using UnityEngine;

public class Stage15Script : CellGameView
{
	public override void UpdateCellImage (int cellIndex)
	{
		base.UpdateCellImage (cellIndex);
		GameObject cell = GameObject.Find (CellPrefix + (cellIndex + 1));
		CellScript script = GetCellScript (cellIndex);
		int state = CurrentCellsState [cellIndex];
		float posChange = -0.4f;
		float shift = script.InitialPosition.y + posChange * state;
		LeanTween.moveLocalY (cell, shift, 0.15f);
	}
}
