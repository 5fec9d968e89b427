/*
 * Runs a timing puzzle with two mugs. Each mug drops to EndY, toggles its light on while at the
 * bottom, and rises back toggling it off. Update cycles the left mug on its own, and the right mug
 * drops on click. The doors open when both lights are on at once.
 */
using UnityEngine;
using SmartLocalization;

public class Stage27Script : GameView
{	
	public GameObject MugLeft;
	public GameObject MugRight;
	
	public GameObject LightLeft;
	public GameObject LightRight;
	
	public float StartY;
	public float EndY;
	
	private float leftMugSpeed = 1f;
	private float rightMugSpeed = 0.5f;
	
	protected override void Update()
	{		
		base.Update();
		if (!isDoorOpened)
		{
			// The left mug restarts only when idle and resting at StartY.
			if (!LeanTween.isTweening(MugLeft))
				if (MugLeft.transform.position.y.InRangeOf(StartY, 0.01f))
					MoveMug(MugLeft);
			
			// A light counts as on above 0.75 alpha, so the right mug must land while the left
			// light is lit.
			if (IsLightOn(LightLeft) && IsLightOn(LightRight))
			{
				LeanTween.cancel(LightLeft);
				LeanTween.cancel(LightRight);
				OpenDoors();
			}
		}
	}
	
	public void OnMugClick()
	{
		if (!LeanTween.isTweening(MugRight))
		{
			MoveMug(MugRight);
			Singleton<SoundManager>.Instance.PlayClickSound();
		}
	}
	
	private void SwitchLight(GameObject light)
	{
		if (!isDoorOpened)
		{
			if (IsLightOn(light))
			{
				LeanTween.cancel(light);
				LeanTween.alpha(light, 0f, 0.15f);
			}
			else
			{
				LeanTween.cancel(light);
				LeanTween.alpha(light, 1f, 0.15f);
			}
		}
	}
	
	private void MoveMug(GameObject mug)
	{
		// The left mug falls in 1 s, the right in 0.5 s.
		GameObject lightToSwitch = mug.Equals(MugLeft) ? LightLeft : LightRight;
		float speed = mug.Equals(MugLeft) ? leftMugSpeed : rightMugSpeed;													
		
		LeanTween.moveLocalY(mug, EndY, speed).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
		{				
			SwitchLight(lightToSwitch);
			// The pause is tied to the mug, so a click cannot drop it again before it rises.
			LeanTween.delayedCall(mug, 0.3f, () =>
			{
				SwitchLight(lightToSwitch);
				LeanTween.moveLocalY(mug, StartY, 1f).setEase(LeanTweenType.easeOutSine);
			});
		});
	}
	
	private bool IsLightOn(GameObject light)
	{
		return light.GetComponent<SpriteRenderer>().color.a > 0.75f;
	}
}
