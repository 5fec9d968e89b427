/*
 * A component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class QuestIndicator : MonoBehaviour
{

	void Start () 
	{
	}

	void Update () 
	{
		
	}
}
