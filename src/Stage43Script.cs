/*
 * Opens the doors as the base does and also hides Cell4.
 */
using UnityEngine;

public class Stage43Script : CellGameView {
	public override void OpenDoors ()
	{
		base.OpenDoors();
		LeanTween.hide(GameObject.Find("Cell4"));
	}
}
