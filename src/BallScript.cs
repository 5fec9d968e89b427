/*
 * Passes a ball's finished fall and its cover index to the main camera's Stage50Script.
 */
using UnityEngine;

public class BallScript : MonoBehaviour {
	Stage50Script script;
	
	void Awake() {
		script = Camera.main.GetComponent<Stage50Script> ();
	}
	
	public void OnFallFisihed(int coverIndex) {
		script.OnBallFell (coverIndex);
	}
}
