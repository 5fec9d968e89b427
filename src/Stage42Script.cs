/*
 * Treats the cells as correct when their current states match any one of four allowed sequences,
 * element by element and in order.
 */
using UnityEngine;
using System.Linq;

public class Stage42Script : CellGameView {
	
	int[][] correctCellsState = new int[][] {
		new int[] {4, 2, 1, 3},
		new int[] {2, 4, 1, 3},
		new int[] {1, 3, 4, 2},
		new int[] {3, 1, 4, 2}
	};
	
	public override bool IsCellsInCorrectState ()
	{
		for ( int i = 0; i < correctCellsState.GetLength( 0 ); i ++ ) {
			if ( CurrentCellsState.SequenceEqual(correctCellsState[i]) )
			{
				return true;
			}
		}
		
		return false;
	}
}
