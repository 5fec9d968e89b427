/*
 * Lamp puzzle: the lamp is picked up and placed on its spot, which enables the switch. Each switch
 * click toggles the switch sprite and lamp light and counts the click.
 */
using UnityEngine;

public class Stage13Script : GameView
{
	public GameObject[] Lights;

	public GameObject LampLight;

	int[] requiredClicks = new int[] { 2, 6, 12 };

	bool lampSetup;

	int switchClickCount;

	public void OnLampClick(EventData data)
	{
		Inventory.AddItem (data.EventObject);
	}
	
	public void OnLampSetup(EventData data)
	{
		if (Inventory.SelectedItemIs ("lamp")) {
			Inventory.RemoveSelectedItem ();
			SoundManager.Instance.PlayClickSound ();
			data.EventObject.renderer.enabled = true;
			lampSetup = true;
		}
	}

	public void OnSwitchClick(EventData data)
	{
		if (lampSetup) {
			SoundManager.Instance.PlayClickSound ();
			switchClickCount++;
			// Maps the running click count onto a light. For example, the sixth click finds index
			// 1 and lights Lights[1], while other counts return -1 and only toggle. Index 2 (the
			// twelfth click) also opens the doors.
			int index = System.Array.IndexOf (requiredClicks, switchClickCount);
			if (index != -1) {
				LeanTween.alpha (Lights [index], 1f, 0.5f);
				if (index == 2) {
					OpenDoors ();
				}
			}
			bool state = data.EventObject.renderer.enabled;
			data.EventObject.renderer.enabled = !state;
			LeanTween.alpha (LampLight, state ? 0 : 1, 0.15f);
		}
	}

	/// <summary>
	/// During the inn-intro storyline phase, clicking the opened door attaches that storyline
	/// tutorial instead of running the normal door handling.
	/// </summary>
	public override void OnDoorClick (EventData eventData)
	{
		if (IsDoorOpened () && GameEngine.Instance.StoryLinePhase == StoryLine.InnIntro) {
			StoryLineTutorials.AttachTutorial (gameObject, StoryLine.InnIntro);
			UpdateGameProperties ();
		} else {
			base.OnDoorClick (eventData);
		}
	}
}
