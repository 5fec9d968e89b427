using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sends its swipe event with the swipe's direction when a drag on it ends.
/// </summary>
public class SwipeTrigger : BasicTrigger, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public string OnSwipe;

    private Vector2 startPosition;

    public virtual void OnBeginDrag(PointerEventData data)
    {
        startPosition = data.pressPosition;
    }

    public virtual void OnDrag(PointerEventData data)
    {
    }

    public virtual void OnEndDrag(PointerEventData data)
    {
        eventData = new SwipeData { direction = GetDirection(data.position - startPosition) };
        ExecuteEvent(OnSwipe);
    }

    /// <summary>
    /// The larger axis of the movement decides; no movement gives NONE.
    /// </summary>
    protected SwipeData.Direction GetDirection(Vector2 delta)
    {
        if (delta == Vector2.zero)
        {
            return SwipeData.Direction.NONE;
        }
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            return delta.x > 0 ? SwipeData.Direction.RIGHT : SwipeData.Direction.LEFT;
        }
        return delta.y > 0 ? SwipeData.Direction.UP : SwipeData.Direction.DOWN;
    }
}
