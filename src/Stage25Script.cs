/*
 * Runs a timed code puzzle. Clicking the switch shows a digit and glow, and a coroutine advances
 * the digit once per second until the doors open. Clicking the digit when it shows
 * code[currentState] moves to the next step and colour. A wrong click restarts from the first
 * step.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

public class Stage25Script : GameView
{
	public GameObject Glow;
	public GameObject Digit;
	
	private int currentState = 0;
	
	private Color[] colors = new Color[] { new Color(1f, 0.29803923f, 0f),
										   new Color(1f, 0.25882354f, 0.9490196f),
										   new Color(0.5882353f, 0.90588236f, 0.31764707f),
									       new Color(0.25882354f, 0.5764706f, 1f)};
	
	private int[] code = {9, 0, 3, 4};
	
	public void OnSwitchClick(EventData eventData)
	{
		Singleton<SoundManager>.Instance.PlayClickSound();
		
		// Disabling the switch's collider keeps a second coroutine from being started.
		eventData.EventObject.GetComponent<TileScript>().SetState(1);
		eventData.EventObject.GetComponent<BoxCollider2D>().enabled = false;
		
		UpdateColors();
		Digit.SetActive(true);
		Glow.SetActive(true);
		
		StartCoroutine(UpdateDigit());
	}
	
	private IEnumerator UpdateDigit()
	{
		while(!isDoorOpened)
		{
			Digit.GetComponent<TileScript>().NextState();			
			yield return new WaitForSeconds(1f);
		}
	}
	
	private void UpdateColors()
	{
		Digit.GetComponent<SpriteRenderer>().color = colors[currentState];
		Glow.GetComponent<SpriteRenderer>().color = colors[currentState];
	}
	
	private void OnDigitClick(EventData eventData)
	{
		Singleton<SoundManager>.Instance.PlayClickSound();
		
		var state = eventData.EventObject.GetComponent<TileScript>().GetState();
		
		// For example, at currentState 1 the digit must show 0. A miss returns to step 0 and the
		// first colour.
		if (state == code[currentState])
		{										
			currentState++;
			
			// After the fourth match currentState is 4, past the colours array, so the doors open
			// instead.
			if (currentState < code.Length)
				UpdateColors();
			else
				OpenDoors();
		}
		else
			Reset();
	}
	
	private void Reset()
	{
		currentState = 0;
		UpdateColors();
	}
	
	public override void OpenDoors()
	{
		base.OpenDoors();
		// Turning off the digit's collider stops further clicks after success.
		Digit.GetComponent<BoxCollider2D>().enabled = false;			
	}
}
