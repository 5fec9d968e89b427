/*
 * Box that can be dragged, has a weight and tracks which scales it sits on, if any. Drag events
 * reach the base handlers only while IsDragAllowed is set. ScalesScript sets that flag so that
 * only the top box of a stack can be moved.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BoxScript : DragTrigger 
{
	// private vars
	private ScalesScript scales;
	private Vector3 initialPosition;

	public bool IsDragAllowed = true;
	public int Weight { get; private set; }

	public bool IsOnScales
	{
		get { return scales != null; }
	}
	
	public void Start()
	{
		// The GameObject name must be an integer string, so a box named "3" weighs 3. Any other
		// name makes int.Parse throw.
		Weight = int.Parse(gameObject.name);
		initialPosition = transform.position;
	}
	
	public void SetInitialPosition()
	{
		transform.position = initialPosition;
		GetComponent<SpriteRenderer>().sortingOrder = 1;
	}

	public void AddToScales(ScalesScript scales)
	{
		if (IsOnScales)
			RemoveFromScales();
		
		this.scales = scales;
		scales.AddBox(this);
	}

	public void RemoveFromScales()
	{
		if (IsOnScales)
		{
			scales.RemoveBox(this);
			scales = null;
		}
	}

	public override void OnBeginDrag(PointerEventData data)
    {
		if (IsDragAllowed)
        	base.OnBeginDrag(data);
    }
    
    public override void OnEndDrag(PointerEventData data)
    {
		if (IsDragAllowed)
        	base.OnEndDrag(data);
    }

    public override void OnDrag(PointerEventData data)
    {
		if (IsDragAllowed)
        	base.OnDrag(data);
    }
}
