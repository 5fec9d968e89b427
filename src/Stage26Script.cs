/*
 * Runs a heat puzzle. Each device press may add 4 to the temperature, and Update cools it every
 * frame and scales the indicator. While the temperature stays above 30 the wax fades. Fully faded
 * wax opens the doors. Pressing in a steady rhythm of about one second slows the cooling.
 */
using UnityEngine;
using SmartLocalization;
using System;

public class Stage26Script : GameView
{	
	private const float maxTemp = 50f;
	private const float targetTemp = 30f;	
	private const float requiredDeltaTime = 1f;
	private const float epsDeltaTime = 0.3f;
	private const float resetTime = 2f;
	
	public SpriteRenderer Wax;
	public GameObject Indicator;
	public GameObject KindlingDevice;
	
	private float currentTemp;
	private float lastClickTime;
	public GameObject SmallFire, BigFire;
	private bool inSync;
	
	private float waxAlpha = 1f;
	
	protected override void Start()
	{
		base.Start();
		SetEmissionRate(BigFire, 0f);
	}
	
	protected override void Update()
	{
		base.Update();
		
		if (IsDoorOpened())
			return;
		
		// The indicator height is the temperature as a share of 50, capped at 1, plus 0.07. For
		// example, 25 gives 0.57.
		Indicator.transform.localScale = new Vector3(1f, Math.Min(1f, currentTemp / maxTemp) + 0.07f);
		
		// Cooling runs at 2 per second, or 0.5 while in rhythm and within 2 s of the last press.
		float delta = resetTime;
		if (inSync && Time.time - lastClickTime < resetTime)
			delta /= 4f;
		
		currentTemp = Math.Max(currentTemp - delta * Time.deltaTime, 0f);
		
		if (currentTemp > targetTemp)
		{
			// The wax fades by 0.08 alpha per second and never recovers. So about 12.5 s above 30
			// in total opens the doors.
			waxAlpha = Math.Max(0f, waxAlpha - 0.08f * Time.deltaTime);
			Wax.SetAlpha(waxAlpha);
			if (waxAlpha == 0f)
				OpenDoors();
		}
	}
	
    private void OnDevicePress()
	{
		KindlingDevice.SetActive(true);		
		LeanTween.delayedCall(0.25f, () => KindlingDevice.SetActive(false));
		
		// A gap near 1 s, within the 0.3 tolerance, counts as in rhythm. An off-rhythm press under
		// 0.7 s only dims the small fire. Any other press adds heat.
		float deltaTime = Time.time - lastClickTime;		
		inSync = deltaTime.InRangeOf(requiredDeltaTime, epsDeltaTime);
		
		if (!inSync && deltaTime < 0.7f)
		{
			LightDown();
		}
		else
		{
			currentTemp += 4f;
			LightUp();
		}		
		
		Singleton<SoundManager>.Instance.PlayPopupCloseSound();
		lastClickTime = Time.time;
	}
	
	private void LightUp()
	{
		// Cancelling first stops a pending shut-off from an earlier press cutting this burst
		// short.
		LeanTween.cancel(BigFire);
		SetEmissionRate(BigFire, 60f);
		LeanTween.delayedCall(BigFire, 0.65f, () => SetEmissionRate(BigFire, 0f));
	}
	
	private void LightDown()
	{
		LeanTween.cancel(SmallFire);
		SetEmissionRate(SmallFire, 5f);
		LeanTween.delayedCall(SmallFire, 0.25f, () => SetEmissionRate(SmallFire, 60f));
	}
	
	private void SetEmissionRate(GameObject particlesObject, float rate)
	{
		var particles = particlesObject.GetComponentsInChildren<ParticleSystem>();
		foreach (var p in particles)
			p.emissionRate = rate;		
	}
	
	public override void OpenDoors()
	{
		base.OpenDoors();
		LeanTween.hide(Wax.gameObject);
	}
}
