/*
 * Passes the begin-drag, drag and end-drag events that this object receives on to the assigned
 * ScrollableObject, so dragging here scrolls it. Each handler uses the field, so it must be set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollAdapter : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public ScrollableObject ScrollableObject;

    public void OnBeginDrag(PointerEventData eventData)
    {
        ScrollableObject.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        ScrollableObject.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ScrollableObject.OnEndDrag(eventData);
    }
}
