/*
 * Door click runs base handling, then opens the doors if they are still closed.
 */
using UnityEngine;

public class Stage1Script : GameView
{
	public override void OnDoorClick(EventData eventData)
	{
		base.OnDoorClick (eventData);
		if ( !isDoorOpened ) {
			OpenDoors ();
		}
	}
}
