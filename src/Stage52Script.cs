/*
 * Projector room. Clicking the projector while the paper is selected in the inventory places the
 * paper; otherwise the click toggles the light. The hint is visible only while the paper is placed
 * and the light is off.
 */
using UnityEngine;

public class Stage52Script : CodeGameView
{
	// private vars
	private bool isLighted = true;
	private bool isPaperSet;

	// public
	public GameObject Dark;
	public GameObject PaperIn;
	public GameObject PaperInDark;
	public GameObject Hint;

	void Awake()
	{
		RequireAllHints = true;
	}

	// click on paper
	public void OnPaperClick(EventData eventData)
	{
		Inventory.AddItem(eventData.EventObject);
	}

	// click on projector
	public void OnProjectorClick(EventData eventData)
	{
		if (Inventory.SelectedItemIs("paper"))
		{
			Inventory.RemoveSelectedItem();
			SetPaper();

			SoundManager.Instance.PlaySuccessSound();
		}
		else
		{
			SwitchLight();
			SoundManager.Instance.PlayClickSound();
		}
	}

	// Begin drag paper
	public void OnItemBeginDrag(EventData data)
	{
		SoundManager.Instance.PlayClickSound();
	}

	// Set paper
	private void SetPaper()
	{
		isPaperSet = true;

		// Placing the paper in the dark shows the dark paper and the hint at once. After that,
		// SwitchLight keeps the paper images and the hint in step with the light.
		if (isLighted)
			PaperIn.SetActive(true);
		else
		{
			PaperInDark.SetActive(true);
			Hint.SetActive(true);
		}
	}

	// Toggle light
	private void SwitchLight()
	{
		isLighted = !isLighted;

		Dark.SetActive(!isLighted);

		if (isPaperSet)
		{
			Hint.SetActive(!isLighted);
			PaperInDark.SetActive(!isLighted);
			PaperIn.SetActive(isLighted);
		}
	}


	public override void OpenDoors()
	{
		base.OpenDoors();

		LeanTween.hide(Dark);
		LeanTween.hide(Hint);
		LeanTween.hide(PaperInDark);
	}
}
