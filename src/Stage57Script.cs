using UnityEngine;

/// <summary>
/// Lever room: each lever toggles a fixed set of barriers, and the door opens when all seven are
/// open.
/// </summary>
public class Stage57Script : GameView
{
	// private 
	private GameObject[] barriers;

	// privates vars
	private float barrierClosedLeftX = -0.14f;
	private float barrierClosedRightX = 0.14f;
	private float barrierOpenedLeftX = -3.92f;
	private float barrierOpenedRightX = 3.92f;
	private int numberOfBarriers = 7;
	/// <summary>
	/// true means closed; all barriers start closed.
	/// </summary>
	private bool[] barrierStates = new bool[] {true, true, true, true, true, true, true};
	/// <summary>
	/// Indexed by the lever tag: the barrier indexes each lever toggles. Lever 0 toggles 0, 2 and
	/// 6.
	/// </summary>
	private int[][] barriersControl = new int[][] { new int[] { 0, 2, 6 }, new int[] { 2, 3, 4 }, new int[] { 3, 5}, new int[] { 0, 6 }, new int[] { 1, 2, 3 }};
	

	void Awake()
	{
		barriers = new GameObject[numberOfBarriers];

		for (int i = 0; i < numberOfBarriers; i++)
			barriers[i] = GameObject.Find("barrier" + (i+1).ToString());
	}

	// Click on any lever
	public void OnLeverClick(EventData eventData)
	{
		int index = int.Parse(eventData.Tag);
		eventData.EventObject.GetComponent<TileScript>().NextState();

		// Change barriers state
		for (int i = 0; i < barriersControl[index].Length; i++)
			ChangeBarrierState(barriersControl[index][i]);
		
		CheckWin();

		SoundManager.Instance.PlayClickSound();
	}

	// Change barrier state
	private void ChangeBarrierState(int index)
	{
		barrierStates[index] = !barrierStates[index];
		
		float positionX;
		
		// If barrier state is closed
		if (barrierStates[index])
		{
			// Left side
			if (index % 2 == 0)
				positionX = barrierClosedLeftX;
			// Right side
			else
				positionX = barrierClosedRightX;
		}
		// Barrier state is opened
		else
		{
			// Left side
			if (index % 2 == 0)
				positionX = barrierOpenedLeftX;
			// Right side
			else
				positionX = barrierOpenedRightX;
		}
		
		LeanTween.moveLocalX(barriers[index], positionX, 0.5f);
	}

	// Checks if user pass this level
	private void CheckWin()
	{
		// Check open barriers
		bool win = true;
		
		for (int i = 0; i < numberOfBarriers; i++)
			if (barrierStates[i])
			{
				win = false;
				break;
			}
		
		// The win check runs after every lever, so the door opens on the first click that leaves
		// no barrier closed.
		if (win)
			OpenDoors();
	}
	
	// Opens doors and hide barriers
	public override void PassLevel()
	{
		base.PassLevel();
		
		foreach (GameObject barrier in barriers)
			LeanTween.hide(barrier);
	}
}
