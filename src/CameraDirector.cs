/*
 * Keeps a camera object over this scrollable object's x and y while the camera keeps its own
 * depth. Scrolling and outside requests both move this object through its SmoothTranslate. Each
 * move also stores its target in a static last position that RecoverLastPosition goes back to.
 */
using UnityEngine;


public class CameraDirector : ScrollableObject
{
	public GameObject CameraObject;
	private SmoothTranslate smoothTranslate;
	
	public void Awake()
	{
		this.smoothTranslate = base.GetComponent<SmoothTranslate>();
	}
	
	public void Update()
	{
		Vector3 position = base.transform.position;
		position.z = this.CameraObject.transform.position.z;
		this.CameraObject.transform.position = position;
	}
	
	public void SetPosition(Vector2 position)
	{
		CameraDirector.lastPosition = position;
		this.smoothTranslate.SetPosition(position);
	}
	
	/// <summary>
	/// An axis with scrolling turned off keeps its current coordinate, so a vertical-only director
	/// ignores horizontal drags.
	/// </summary>
	protected override void SetContentPosition(Vector2 position)
	{
		if (!this.HorizontalScroll)
		{
			position.x = base.transform.position.x;
		}
		if (!this.VerticalScroll)
		{
			position.y = base.transform.position.y;
		}
		CameraDirector.lastPosition = position;
		this.smoothTranslate.SetPositionDirect(position);
	}
	
	public void LookAt(GameObject go)
	{
		Vector2 position = this.CameraObject.transform.position;
		position.y = go.transform.position.y;
		this.SetPosition(position);
	}
	
	public void RecoverLastPosition()
	{
		this.SetPosition(CameraDirector.lastPosition);
	}
	
	private static Vector3 lastPosition = Vector3.zero;
}
