/*
 * Runs a thread-lacing puzzle over three rounds. Once the thread is picked up, dragging from a pin
 * starts a lace. Passing over another pin anchors the lace there, appends that pin to the input
 * and starts a new lace from it. On drag end the input must equal the current round's twelve-pin
 * key. A match raises that round's poster and either lowers the next poster or, after the third
 * round, opens the doors. Every drag end clears the input and destroys the drawn laces and
 * circles.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class Stage44Script : GameView {
	/// <summary>
	/// The lace being stretched toward the dragged object. It is replaced each time a new pin is
	/// reached.
	/// </summary>
	GameObject currentLace;
	GameObject[] pins, tapAreas;
	int previousPin;
	List<GameObject> objectsToDelete;
	GameObject[] posters;
	
	int numberOfPins = 12;
	
	/// <summary>
	/// Index of the active round, used for both keys and posters. Reaching numberOfGameStates means
	/// all rounds are solved.
	/// </summary>
	int currentGameState;
	int numberOfGameStates = 3;
	
	List<int> input;

	bool isCover = true;

	Vector3[] tapPositions = {
		new Vector3(-1.89f, 3.5f, 0), new Vector3(-1.89f, 2.77f, 0), new Vector3(-1.89f, 2.03f, 0), new Vector3(-1.89f, 1.31f, 0), new Vector3(-1.89f, .58f, 0), new Vector3(-1.89f, -.14f, 0),
		new Vector3(1.933f, 3.5f, 0), new Vector3(1.933f, 2.77f, 0), new Vector3(1.933f, 2.03f, 0), new Vector3(1.933f, 1.31f, 0), new Vector3(1.933f, .58f, 0), new Vector3(1.933f, -.14f, 0),
	};
	
	/// <summary>
	/// One pin order per round. Index 0 is the object named pin1, so every key starts at pin1 and
	/// ends at pin7.
	/// </summary>
	int[][] keys = new int[][] {
		new int[] {0, 7, 2, 9, 4, 11, 5, 10, 3, 8, 1, 6},
		new int[] {0, 9, 10, 1, 2, 11, 5, 8, 7, 4, 3, 6},
		new int[] {0, 8, 4, 11, 3, 7, 1, 9, 5, 10, 2, 6}
	};
	
	float leftPinsX = -2.09f, rightPinsX = 2.19f;
	float showPinsSpeed = .5f;
	float showPinsDelayStep = .2f;
	float posterUpY = 5.02f, posterDownY = 3.082f;
	float posterSpeed = 1;

	void Awake() {
		pins = new GameObject[numberOfPins];
		for (int i = 0; i < numberOfPins; i ++) {
			pins[i] = GameObject.Find("pin" + (i + 1));
		}
		
		objectsToDelete = new List<GameObject>();
		
		tapAreas = new GameObject[numberOfPins];
		for (int i = 0; i < numberOfPins; i ++) {
			tapAreas[i] = GameObject.Find("tap" + (i + 1));
		}
		
		posters = new GameObject[3];
		posters[0] = GameObject.Find ("first");
		posters[1] = GameObject.Find ("second");
		posters[2] = GameObject.Find ("third");
		
		input = new List<int>();
	}
	
	protected override void Start ()
	{
		base.Start ();
		
		ShowPins ();
	}
	
	/// <summary>
	/// Slides the left six pins in, then the right six. Each column is staggered by 0.2 s per pin,
	/// so pins 1 and 7 move at once. The current round's poster is also lowered.
	/// </summary>
	void ShowPins() {
		for (int i = 0; i < numberOfPins / 2; i ++) {
			LeanTween.moveLocalX(pins[i], leftPinsX, showPinsSpeed).setDelay ( i * showPinsDelayStep).setEase (LeanTweenType.easeOutBack);
		}
		for (int i = numberOfPins / 2; i < numberOfPins; i ++) {
			LeanTween.moveLocalX(pins[i], rightPinsX, showPinsSpeed).setDelay ( (i - numberOfPins/2) * showPinsDelayStep).setEase (LeanTweenType.easeOutBack);
		}
		
		LeanTween.moveLocalY (posters [currentGameState], posterDownY, posterSpeed).setEase(LeanTweenType.easeOutExpo);
	}
	
	public void OnThreadClick(EventData eventData) {
		Inventory.AddItem(eventData.EventObject);
		foreach (GameObject tapArea in tapAreas) {
			tapArea.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
	
	public void OnLaceBeginDrag(EventData eventData) {
		if (Inventory.SelectedItemIs ("thread")) {
			int pinIndex = int.Parse(eventData.Tag);
			input.Add (pinIndex);
			previousPin = pinIndex;
			for (int i = 0; i < numberOfPins; i ++) {
				if (i != pinIndex) {
					tapAreas [i].SetActive (false);
				}
			}
			CreateLace ();
			Singleton<SoundManager>.Instance.PlayClickSound();
		}
	}
	
	public void OnLaceDrag(EventData eventData) {
		if (Inventory.SelectedItemIs ("thread")) {
			UpdateLaceState (eventData.EventObject.transform.position);
			Vector3 objPosition = eventData.EventObject.GetComponent<BoxCollider2D> ().bounds.center;
			for (int i = 0; i < numberOfPins; i ++) {
				// Only the first pin whose collider contains the dragged object's center counts,
				// and the current start pin is excluded. That pin closes this lace and starts the
				// next one.
				if (CanCreateNextLace (objPosition, i)) {
					CreateNextLace (i);
					Singleton<SoundManager>.Instance.PlayClickSound ();
					input.Add (i);
					break;
				}
			}
		}
	}
	
	public void OnLaceEndDrag(EventData eventData) {
		if (Inventory.SelectedItemIs ("thread")) {
			CheckNextState ();
			foreach (GameObject toDelete in objectsToDelete) {
				Destroy (toDelete);
			}
			
			objectsToDelete.Clear ();
			
			for (int i = 0; i < numberOfPins; i ++)
			{
				tapAreas[i].SetActive(true);
				tapAreas[i].transform.position = tapPositions[i];
			}
		}
	}
	
	void CheckNextState () {
		// The bound check stops keys and posters from being indexed after the third round. A
		// mismatch does nothing here except clear the input below.
		if (currentGameState < numberOfGameStates && input.SequenceEqual (keys [currentGameState])) {
			Singleton<SoundManager>.Instance.PlaySuccessSound();
			LeanTween.moveLocalY (posters[currentGameState], posterUpY, posterSpeed).setEase(LeanTweenType.easeOutExpo);
			currentGameState ++;
			if (currentGameState < numberOfGameStates) {
				LeanTween.moveLocalY (posters[currentGameState], posterDownY, posterSpeed).setEase(LeanTweenType.easeOutExpo);
			} else {
				OpenDoors();
			}
		}
		
		// The input is cleared whether or not it matched, so each drag is judged on its own.
		input.Clear ();
	}
	
	void CreateLace() {
		currentLace = (GameObject)Instantiate (Resources.Load ("lace"));
		SpriteRenderer renderer = currentLace.GetComponent<SpriteRenderer> ();
		if (isCover) {
			renderer.sortingOrder = 10;
		} else {
			renderer.sortingOrder = 1;
		}
		
		isCover = !isCover;
		
		SetObjToPin (currentLace, pins[previousPin]);
		objectsToDelete.Add (currentLace);
	}
	
	bool CanCreateNextLace(Vector3 objPosition, int i) {
		return pins [i].GetComponent<BoxCollider2D> ().bounds.Contains (objPosition) 
			&& i != previousPin;
	}
	
	void CreateNextLace(int i) {
		previousPin = i;
		// The old lace is aimed and stretched to the new pin's center before CreateLace replaces
		// currentLace with a lace starting at that pin.
		UpdateLaceState (pins [i].GetComponent<BoxCollider2D> ().bounds.center);
		GameObject laceCircle = (GameObject)Instantiate (Resources.Load ("laceCircle"));
		SetObjToPin (laceCircle, pins [previousPin]);
		objectsToDelete.Add (laceCircle);
		CreateLace ();
	}

	void SetObjToPin (GameObject obj, GameObject pin) {
		BoxCollider2D collider = pin.GetComponent<BoxCollider2D> ();
		Vector3 center = collider.bounds.center;
		obj.transform.position = center;
	}
	
	/// <summary>
	/// Aims the lace's local +y axis from its pivot toward the guide and scales its length. For
	/// example, a guide 1 unit to the right gives Atan2 180°, then 270°, so +y points right and the
	/// y scale is 100.
	/// </summary>
	void UpdateLaceState(Vector3 guidePosition) {
		Vector2 guidePositionVec = guidePosition;
		float currentLaceX = currentLace.transform.position.x - guidePositionVec.x;
		float currentLaceY = currentLace.transform.position.y - guidePositionVec.y;
		float angle = Mathf.Atan2(currentLaceY, currentLaceX);
		float deg = angle * Mathf.Rad2Deg;
		float laceAngle = deg + 90;
		// Adding 360 before the modulo maps the range (-90, 270] into [0, 360).
		laceAngle = (laceAngle + 360) % 360;
		
		currentLace.transform.localEulerAngles = new Vector3 (0, 0, laceAngle);
		
		float distance = Vector3.Distance (currentLace.transform.position, guidePosition);
		
		Vector3 laceScale = currentLace.transform.localScale;
		laceScale.y = distance * 100;
		
		currentLace.transform.localScale = laceScale;
	}
}
