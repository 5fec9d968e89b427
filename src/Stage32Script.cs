/*
 * Toggles items on and off by click. Each newly lit item feeds its name, minus "item", into the
 * input, and a completed pattern opens the doors. When six items are lit without a match, clicks
 * are blocked for 0.5 s, then all items fade out and the selection clears.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class Stage32Script : GameView
{
	private const string Code = "341562";
	
	private List<GameObject> activeItems;	
	private bool canClick = true;
	
	protected override void Start()
	{
		base.Start();
		activeItems = new List<GameObject>(Code.Length);
	}
	
    public void OnItemClick(EventData data)
	{
		if (!canClick)
			return;
			
		// Cancelling first keeps a running fade on the item from fighting the new one.
		LeanTween.cancel(data.EventObject);
		Singleton<SoundManager>.Instance.PlayClickSound();


		if (activeItems.Contains(data.EventObject))
		{
			activeItems.Remove(data.EventObject);
			LeanTween.alpha(data.EventObject, 0f, 0.15f);
		}
		else
		{
			activeItems.Add(data.EventObject);
			LeanTween.alpha(data.EventObject, 1f, 0.15f);
			// An object named item3 contributes 3.
			ProcessUserInput(data.EventObject.name.Replace("item", string.Empty));
			
			if (IsPatternCompleted(Code))
				OpenDoors();
			else if (activeItems.Count == Code.Length)
			{
				canClick = false;
				LeanTween.delayedCall(0.5f, () => 
				{					
					foreach (var item in activeItems)
						LeanTween.alpha(item, 0f, 0.15f);
					canClick = true;
					activeItems.Clear();
				});
			}
		}
    }
}
