/*
 * A toggle that flips State, runs OnSwitchState, and slides Slider to +SwitchOffset when on or
 * −SwitchOffset when off over 0.15 s. SetState acts only when the value differs.
 */
using UnityEngine;
using System;

public class SettingsSwitcher : ClickDownTrigger
{
	public float SwitchOffset = 0.2f;

	public bool State = true;
	public Action OnSwitchState = () => {};

	public GameObject Slider;
	
	public void SwitchState()
	{
		State = !State;
		OnSwitchState();

		LeanTween.moveLocalX(Slider, SwitchOffset * (State ? 1 : -1), 0.15f);
	}

	public void SetState(bool state)
	{
		if(State != state) SwitchState();
	}
}
