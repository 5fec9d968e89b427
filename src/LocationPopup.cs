/*
 * A popup that creates a new copy of the View prefab inside its content each time it is shown, and
 * destroys that copy once the hide animation ends.
 */
using System;
using UnityEngine;

public class LocationPopup : Popup
{
	public GameObject View;
	private GameObject viewInstance;

	private void Start()
	{
		OnHideAnimationEnd += delegate ()
		{
			if(viewInstance != null)
			{
				Destroy(viewInstance);
			}
		};
	}
	
	public override void Show()
	{
		base.Show();
		this.viewInstance = (GameObject)UnityEngine.Object.Instantiate(this.View);
		this.viewInstance.transform.parent = this.Content.transform;
		this.viewInstance.transform.localScale = Vector3.one;
	}
}
