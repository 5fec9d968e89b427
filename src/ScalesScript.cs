/*
 * Stacks boxes on the scales, moves the indicator by the total weight, and lets only the top box
 * be dragged. BoxScript.AddToScales and RemoveFromScales call AddBox and RemoveBox. Both of these
 * refresh the drag flags and then the indicator.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScalesScript : MonoBehaviour
{
	// public
	public List<BoxScript> Boxes;
	
	
	// private vars
	private GameObject indicator;
	private Vector2 startBoxPosition = new Vector2(-1.521f, -0.869f);
	private float boxHeight = 0.55f;
	private float indicatorStepY = 0.31f;
	private float indicatorStartY = 1.051f;
	
	public int TotalWeight { get; private set; }
	
	public void Start()
	{
		Boxes = new List<BoxScript>();
		startBoxPosition.x = gameObject.transform.position.x;
		indicator = transform.FindChild("indicator").gameObject;
	}

	public void AddBox(BoxScript box)
	{
		Vector2 position = startBoxPosition;
		// Each box sits boxHeight above the one before it. The third box (Count 2) lands at y =
		// -0.869 + 2 * 0.55 = 0.231, with sorting order 4 so it draws over the two below it.
		position.y += Boxes.Count * boxHeight;

		box.gameObject.transform.localPosition = position;
		box.GetComponent<SpriteRenderer>().sortingOrder = Boxes.Count + 2;

		Boxes.Add(box);

		UpdateColliders();
		UpdateIndicator();
	}
	
	public void RemoveBox(BoxScript box)
	{
		box.IsDragAllowed = true;
		box.GetComponent<SpriteRenderer>().sortingOrder = 1;
		Boxes.Remove(box);

		UpdateColliders();
		UpdateIndicator();
	}

	private void UpdateIndicator()
	{
		TotalWeight = 0;
		
		foreach (BoxScript box in Boxes)
			TotalWeight += box.Weight;
		
		// The indicator rises indicatorStepY per unit of weight. A total weight of 4 tweens it to
		// 1.051 + 0.31 * 4 = 2.291 over 0.25 s.
		LeanTween.moveLocalY(indicator, indicatorStartY + indicatorStepY * TotalWeight, 0.25f);
	}

	private void UpdateColliders()
	{
		// An empty stack has no top box to unlock. RemoveBox has already re-enabled dragging on
		// the box it took off.
		if (Boxes.Count == 0)
			return;

		for (int i = 0; i < Boxes.Count - 1; i++)
		{
			Boxes[i].IsDragAllowed = false;
		}

		Boxes[Boxes.Count - 1].IsDragAllowed = true;
	}
	
	public bool CollideWith(BoxScript box)
	{
		Bounds currentBounds = collider2D.bounds;

		if (currentBounds.Intersects(box.collider2D.bounds))
			return true;
		
		// A box also counts as touching the scales if it overlaps any stacked box other than
		// itself.
		foreach (BoxScript stackedBox in Boxes)
		{
			if (!box.Equals(stackedBox))
			{
				Bounds bounds = stackedBox.collider2D.bounds;
				
				if (bounds.Intersects(box.collider2D.bounds))
					return true;
			}
		}

		return false;
	}
}
