using UnityEngine;

/// <summary>
/// Scales room: boxes dropped on the scales stack up; the right total weight opens the door.
/// </summary>
public class Stage9Script : GameView
{
	public ScalesScript Scales;
	public int DoorWeight;

	// A box is dropped: on the scales (or a box on them) it joins the stack, anywhere else it goes back
	public void OnBoxEndDrag(EventData eventData)
	{
		BoxScript box = eventData.EventObject.GetComponent<BoxScript>();

		if (Scales.CollideWith(box))
		{
			box.AddToScales(Scales);
		}
		else
		{
			box.RemoveFromScales();
			box.SetInitialPosition();
		}

		if (Scales.TotalWeight == DoorWeight && !IsDoorOpened())
			OpenDoors();
	}

	public override void OnDoorClick (EventData eventData)
	{
		// After the door opens in the wheel intro phase, the story tutorial takes over the click
		// instead of leaving the room.
		if (IsDoorOpened () && GameEngine.Instance.StoryLinePhase == StoryLine.WheelIntro) {
			StoryLineTutorials.AttachTutorial (gameObject, StoryLine.WheelIntro);
			UpdateGameProperties ();
		} else {
			base.OnDoorClick (eventData);
		}
	}
}
