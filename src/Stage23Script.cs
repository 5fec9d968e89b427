/*
 * Runs a hammer puzzle driven by polling the accelerometer in Update, plus clicks. Tilting right
 * raises the hammer and arms an empowered hit. Tilting left, or clicking the hammer, drops it. If
 * the device has been snapped into place, the hit bounces the button and raises the indicator. An
 * empowered hit sends it to the top and launches the key. A normal hit sends it to a random height
 * and lets it sink back. animationsComplete blocks new drops while a sequence runs. The launched
 * key goes to the inventory and opens the door.
 */
using UnityEngine;
using SmartLocalization;
using System;

public class Stage23Script : GameView
{
	private const float DeviceTargetPositionX = 1.206f;
	
	public GameObject HitButton;
	public GameObject HitIndicator;
	public GameObject Hammer;
	public GameObject Key;
	
	private bool deviceSetup = false, empoweredSetup = false;
	private bool keyDropped = false;
	
	private bool animationsComplete = true, hammerNeedsReset = false;
	
	protected override void Update()
	{
		base.Update();
		
		// After a tilt-drop, another tilt-drop waits until the device is held upright again, with
		// x near 0 and y near -1.
		if (hammerNeedsReset)
			hammerNeedsReset = !IsNormalState();

		if(animationsComplete)
		{
			if (IsTiltedRight()) 
			{
				hammerNeedsReset = false;
				EmpowerSetup();
			}
			else if (IsTiltedLeft() && !hammerNeedsReset) 
				DropHammer();
		}		
	}
	
	private void EmpowerSetup()
	{
		LeanTween.rotateZ(Hammer, -170f, 0.5f);
		empoweredSetup = true;
	}
	
	private void DropHammer()
	{	
		hammerNeedsReset = true;
		animationsComplete = false;
		LeanTween.rotateZ(Hammer, 0f, 0.2f);
		LeanTween.delayedCall(0.2f, () =>
			{
				LeanTween.rotateZ(Hammer, -90f, 0.2f);
				Singleton<SoundManager>.Instance.PlayItemFallSound();
			});
			
		if(deviceSetup)
		{
			LeanTween.delayedCall(0.15f, () =>LeanTween.moveLocalY(HitButton, -1.6f, 0.05f).setRepeat(2).setLoopType(LeanTweenType.pingPong));
			
			if(!keyDropped)
			{
				// An empowered hit raises the indicator to 1.65. Otherwise it goes to a random
				// height between -0.25 and 0.9 and then falls back to -1.25.
				float indicatorPosition = empoweredSetup ? 1.65f : UnityEngine.Random.Range(-0.25f, 0.9f);
			
			    LeanTween.delayedCall(0.15f, () =>
				{					
					LeanTween.moveLocalY(HitIndicator, indicatorPosition, 0.15f);
						
					if (!empoweredSetup)
					{			
						LeanTween.delayedCall(HitIndicator, 0.65f, () =>
		  			    	LeanTween.moveLocalY(HitIndicator, -1.25f, 1f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>animationsComplete = true));
					}
					else 
					{
						// keyDropped makes every later hit skip the indicator and only wait 0.4 s.
						animationsComplete = true;			
						keyDropped = true;
					
						LeanTween.delayedCall(0.15f, () =>	
						{	
							Singleton<SoundManager>.Instance.PlaySuccessSound();
							Key.collider2D.enabled = true;
							Key.rigidbody2D.isKinematic = false;
							Key.rigidbody2D.AddForce(new Vector2(-50f, 250f));			
						});
					}		
				});
			}
			else
				LeanTween.delayedCall(0.4f, () =>animationsComplete = true);
		}
		else
		{
			// Without the device in place the hit does nothing, and any raised power is lost.
			LeanTween.delayedCall(0.4f, () =>animationsComplete = true);
			empoweredSetup = false;
		}
	}
	
	public void OnKeyEnter(CollisionData data)
	{
		Singleton<SoundManager>.Instance.PlayKeyFallSound();
	}
	
	public void OnHammerClick()
	{
		if (animationsComplete)
		    DropHammer();		
	}
	
	public void OnDeviceDragEnd(EventData data)
	{
		var device = data.EventObject;
		// The device snaps to DeviceTargetPositionX only when dropped close enough by the 0.5
		// tolerance passed to InRangeOf. Any other drop clears the setup.
		if (device.transform.position.x.InRangeOf(DeviceTargetPositionX, 0.5f)) 
		{
			LeanTween.moveX(device, DeviceTargetPositionX, 0.15f).setEase(LeanTweenType.easeOutBack);
			deviceSetup = true;
		} 
		else 
			deviceSetup = false;
	}
	
	public void OnKeyClick()
	{
		if (keyDropped)
		{
			Key.rigidbody2D.isKinematic = true;
			Inventory.AddItem(Key);
		}
	}
	
    public override void OnDoorClick(EventData eventData)
	{
		base.OnDoorClick(eventData);
		
		if (Inventory.SelectedItemIs(Key.name))
		{
			OpenDoors();
			Inventory.RemoveSelectedItem();
		}
	}
	
	/// <summary>
	/// Left tilt means x near -0.8 with |y| under 0.7. The right tilt mirrors this at x near 0.8.
	/// </summary>
	private bool IsTiltedLeft()
	{
		return Input.acceleration.x.InRangeOf(-0.8f, 0.2f) && Math.Abs(Input.acceleration.y) < 0.7f;
	}
	
	private bool IsTiltedRight()
	{
		return Input.acceleration.x.InRangeOf(0.8f, 0.2f) && Math.Abs(Input.acceleration.y) < 0.7f;
	}
	
	private bool IsNormalState()
	{
		return Input.acceleration.x.InRangeOf(0f, 0.25f) && Input.acceleration.y.InRangeOf(-1f, 0.25f);
	}
}
