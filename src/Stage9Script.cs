using UnityEngine;

public class Stage9Script : GameView
{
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
