/*
 * Runs a bulb puzzle driven by the cart's position. With the cart at the left, the valve fills the
 * bulb with water. Pushing the cart right turns a water bulb into ice, and moving back from the
 * right turns a plain ice bulb back into water. A stick added before or after filling gives an ice
 * bulb that can be dragged and carries the key. Using the key on the door opens the doors.
 */
using UnityEngine;

public class Stage47Script : GameView {
	public GameObject water, cart, bulbWater, bulbIce, bulbWaterStick, bulbIceStick, stick, key;
	/// <summary>
	/// The visible bulb variant, which selects every later transition. It is null until the valve
	/// is used.
	/// </summary>
	GameObject currentBulb;
	bool isStickSet;
	float cartLeftThresholdX = -1.354370f, cartRightThresholdX = 1.169181f;
	
	Vector3 stickBulbPosition = new Vector3 (0.167f, 1.581f, 0);
	
	float bulbIceStickDownY = 1.328f;
	
	public void OnValveClick(EventData eventData) {
		// The valve works only with the cart at or left of the left threshold, and it is destroyed
		// after one use.
		if (cart.transform.position.x <= cartLeftThresholdX) {
			water.SetActive(true);
			Invoke("HideWater", 1f);
			Destroy(eventData.EventObject);
			
			// If a stick was set earlier, the water-with-stick bulb is used and the separate stick
			// object is hidden.
			if (isStickSet) {
				currentBulb = bulbWaterStick;
				LeanTween.hide (stick);
			} else {
				currentBulb = bulbWater;
			}
			
			Singleton<SoundManager>.Instance.PlayWaterSound();
			
			LeanTween.alpha(currentBulb, 1, 1);
		}
	}
	
	void HideWater() {
		water.SetActive (false);
	}
	
	public void OnCartEndDrag(EventData eventData) {
		//Only move forward
		if (cart.transform.position.x >= cartRightThresholdX && currentBulb != null) {
			if (currentBulb.Equals (bulbWater) || currentBulb.Equals (bulbWaterStick)) {
				
				if (isStickSet) {
					LeanTween.alpha (bulbIceStick, 1, 1).setOnComplete (() => {
						bulbIceStick.GetComponent<DragTrigger>().enabled = true;
						key.transform.parent = bulbIceStick.transform;
						Singleton<SoundManager>.Instance.PlaySuccessSound();
					});
					LeanTween.hide (bulbWaterStick);
					currentBulb = bulbIceStick;
				}else {
					LeanTween.alpha (bulbIce, 1, 1);
					LeanTween.hide (bulbWater);
					currentBulb = bulbIce;
				}
				
			}
		}
		//But Back
		if (cart.transform.position.x < cartRightThresholdX && currentBulb != null && currentBulb.Equals (bulbIce)) {
			currentBulb = bulbWater;
			LeanTween.alpha (bulbWater, 1, 1);
			LeanTween.hide (bulbIce);
		}
	}
	
	public void OnStickClick(EventData eventData) {
		Inventory.AddItem (eventData.EventObject);
	}
	
	public void OnBulbClick(EventData eventData) {
		if (Inventory.SelectedItemIs ("stick")) {
			// With no bulb yet, the stick is attached to the cart. On a water bulb, the bulb swaps
			// to its stick version. Any other bulb ignores the stick.
			if (currentBulb == null) {
				isStickSet = true;
				Inventory.RemoveSelectedItem ();
				AddStickToBulb ();
				Singleton<SoundManager>.Instance.PlaySuccessSound ();
			} else if (currentBulb.Equals (bulbWater)) { 
				isStickSet = true;
				Inventory.RemoveSelectedItem ();
				LeanTween.hide (bulbWater);
				LeanTween.alpha (bulbWaterStick, 1, 1);
				currentBulb = bulbWaterStick;
				Singleton<SoundManager>.Instance.PlaySuccessSound ();
			}
		}
	}
	
	void AddStickToBulb () {
		stick.SetActive (true);
		stick.transform.localScale = Vector3.one;
		stick.transform.parent = cart.transform;
		stick.transform.localPosition = stickBulbPosition;
	}
	
	void OnKeyClick(EventData eventData) {
		Inventory.AddItem (eventData.EventObject);
	}
	
	public override void OnDoorClick (EventData eventData)
	{
		if (isDoorOpened) {
			base.OnDoorClick(eventData);
		} else if (Inventory.SelectedItemIs ("key")) {
			Inventory.RemoveSelectedItem ();
			OpenDoors ();
		}
	}
}
