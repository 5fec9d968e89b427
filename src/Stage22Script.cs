/*
 * A single shake hides the standing pipes and plays a fall sound; opening the doors hides them
 * too.
 */
using UnityEngine;
using SmartLocalization;

public class Stage22Script : CodeGameView
{
	public GameObject StandingPipes;
	
	protected override void OnShake()
	{
		base.OnShake();
		DropPipes();
		IsShakeAvailable = false;
	}
	
	private void DropPipes()
	{
		StandingPipes.SetActive(false);
		Singleton<SoundManager>.Instance.PlayItemFallSound();
	}
	
	public override void OpenDoors()
	{
		StandingPipes.SetActive(false);
		base.OpenDoors();
	}
}
