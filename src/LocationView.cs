/*
 * Locks each child door whose level is above the opened level and hides every key. With opened
 * level 2, door 3 is locked and door 2 is open.
 */
using UnityEngine;

public class LocationView : MonoBehaviour
{
	private LevelDoor[] doors;
	
	private void Start()
	{
		this.doors = base.GetComponentsInChildren<LevelDoor>();
		int openedLevel = Singleton<GameEngine>.Instance.OpenedLevel;
		foreach (LevelDoor levelDoor in this.doors)
		{
			levelDoor.Locked = (levelDoor.LevelNumber > openedLevel);
			levelDoor.KeyFound = false;
		}
	}
}
