/*
 * Runs a slot puzzle. Four labels are dragged onto four fixed targets, and currentState records
 * which label tag sits in each slot. Pressing a label shows all slot highlights. The doors open
 * once slot i holds the label tagged i.
 */
using UnityEngine;
using SmartLocalization;

public class Stage24Script : GameView
{
	public GameObject[] highlights;
	
	private Vector3[] targets = new Vector3[] {new Vector3(-1.78f, 2.09f, 0f),
											   new Vector3(-1.83f, 0.39f, 0f), 
											   new Vector3(1.71f, 0.22f, 0f), 
											   new Vector3(1.76f, 3.06f, 0f)};
		
	/// <summary>
	/// -1 marks an empty slot. Indices follow targets, and values are the labels' parsed Tag
	/// numbers.
	/// </summary>
	private int[] currentState = new int[] {-1, -1, -1, -1};
	/// <summary>
	/// Solved when each slot holds its own index, for example the label tagged 2 on the third
	/// target.
	/// </summary>
	private int[] code = new int[] {0, 1, 2, 3};
	
	private float eps = 0.3f;
	
	public void OnLabelClickDown(EventData eventData)
	{
		for (var i = 0; i < targets.Length; ++i)
			highlights[i].SetActive(true);
		
		Singleton<SoundManager>.Instance.PlayClickSound();
	}
	
	public void OnLabelClickUp(EventData eventData)
	{
		for (var i = 0; i < targets.Length; ++i)
			highlights[i].SetActive(false);
	}
	
	public void OnLabelEndDrag(EventData eventData)
	{		
		for (var i = 0; i < targets.Length; ++i)
		{
			var target = targets[i];

			// The first target within eps, 0.3, of the dropped label wins, and the label snaps
			// onto it.
			if (Vector3.Distance(target, eventData.EventObject.transform.position) < eps)
			{				
				eventData.EventObject.transform.position = target;
				// A label moved straight from another target frees the slot it left.
				for (var j = 0; j < targets.Length; ++j)
					if (currentState[j] == int.Parse(eventData.Tag))
						currentState[j] = -1;
				currentState[i] = int.Parse (eventData.Tag);
				
				CheckCode();
				
				Singleton<SoundManager>.Instance.PlayPopupOpenSound();				
				return;
			}
		}
		
		// A drop away from every target empties the slot that label held.
		for (var i = 0; i < targets.Length; ++i)
		    if (currentState[i] == int.Parse(eventData.Tag))
		    {
		        currentState[i] = -1;
		        return;
		    }
	}
	
	private void CheckCode()
	{
		bool isMatched = true;
		for (var i = 0; i < code.Length; ++i)
			if (code[i] != currentState[i])
			{
				isMatched = false;
				break;
			}
		
		if (isMatched)
			OpenDoors();
	}	
}
