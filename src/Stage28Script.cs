/*
 * Runs a train puzzle. A shake knocks the chair away and shows the rails item. Using that item on
 * the rails fades them in and launches the train. A hidden clone of the carrier spins about an
 * offset point, and LateUpdate copies its position onto the real carrier. All hints are required.
 */
using UnityEngine;
using SmartLocalization;

public class Stage28Script : CodeGameView
{	
	public GameObject Rails;
	public GameObject RailsItem;	
	public GameObject ChairUp;
	public GameObject Train;
	public GameObject TrainCarrier;
	private GameObject trainCarrierCopy;
	
	void Awake()
	{
		RequireAllHints = true;	
	}
	
	protected override void Start()
	{
		base.Start();
		
		// The invisible clone is placed under the same parent and position, so its orbit matches
		// the real carrier's frame.
		trainCarrierCopy = Object.Instantiate(TrainCarrier);
		trainCarrierCopy.transform.SetParent(TrainCarrier.transform.parent);
		trainCarrierCopy.transform.localPosition = TrainCarrier.transform.localPosition;

		trainCarrierCopy.GetComponent<SpriteRenderer>().SetAlpha(0f);
	}
	
	protected override void OnShake()
	{
		base.OnShake();
		ChairUp.SetActive(false);
		RailsItem.SetActive(true);
		Singleton<SoundManager>.Instance.PlayItemFallSound();
		IsShakeAvailable = false;
	}
	
	public void OnRailsSetup()
	{
		if (Inventory.SelectedItemIs("RailsItem"))
		{
			Inventory.RemoveSelectedItem();
			Rails.SetActive(true);
			LeanTween.alpha(Rails, 1f, 0.5f);
			LaunchTrain();
			Singleton<SoundManager>.Instance.PlaySuccessSound();
		}
	}
	
	public void OnRailsPickup(EventData data)
	{
		Inventory.AddItem(data.EventObject);	
	}
	
	private void LaunchTrain()
	{
		LeanTween.moveX(Train, -1.64f, 5f).setEase(LeanTweenType.easeInOutSine);
		
		// The clone makes three turns of 2 s each about the point offset -0.092 on x.
		LeanTween.rotateAroundLocal(trainCarrierCopy, Vector3.back, -360f, 2f)
				 .setPoint(new Vector3(-0.092f, 0f))
				 .setRepeat(3);
	}
	
	public void LateUpdate()
	{
		// Only position is copied, so the real carrier traces the clone's circle while keeping its
		// own rotation.
		TrainCarrier.transform.position = trainCarrierCopy.transform.position;
	}
	
	public override void OpenDoors()
	{
		base.OpenDoors();
		ChairUp.SetActive(false);
	}
}
