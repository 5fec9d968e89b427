/*
 * Drives a level door button: its tag holds the level number, and the Locked and KeyFound setters
 * keep the lock and key objects' visibility and the button's enabled state matched to the flags.
 */
using UnityEngine;


public class LevelDoor : MonoBehaviour
{
	public bool Locked
	{
		get
		{
			return this.locked;
		}
		set
		{
			this.locked = value;
			this.LockObject.SetActive(this.locked);
			GetComponent<ButtonScript>().enabled = !this.locked;
		}
	}
	
	public bool KeyFound
	{
		get
		{
			return this.keyFound;
		}
		set
		{
			this.keyFound = value;
			this.KeyObject.SetActive(this.keyFound);
		}
	}
	
	public void Start()
	{
		GetComponent<ButtonScript>().Tag = this.LevelNumber.ToString();
	}
	
	public int LevelNumber;
	public GameObject LockObject;
	public GameObject KeyObject;
	private bool locked;
	private bool keyFound;
}
