using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Moves its object with the pointer in world space and sends its begin, drag and end events; the
/// last step's movement is kept in Delta and sent as DragDelta.
/// </summary>
public class DragTrigger : BasicTrigger, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public string OnBeginDragEvent;
    public string OnDragEvent;
    public string OnEndDragEvent;

    private Vector3 lastPointer;

    public Vector3 Delta { get; private set; }

    public virtual void OnBeginDrag(PointerEventData data)
    {
        lastPointer = PointerPosition(data);
        Delta = Vector3.zero;
        eventData.DragDelta = Delta;
        ExecuteEvent(OnBeginDragEvent);
    }

    public virtual void OnDrag(PointerEventData data)
    {
        Vector3 pointer = PointerPosition(data);
        Delta = pointer - lastPointer;
        lastPointer = pointer;
        transform.position += Delta;
        eventData.DragDelta = Delta;
        ExecuteEvent(OnDragEvent);
    }

    public virtual void OnEndDrag(PointerEventData data)
    {
        Delta = Vector3.zero;
        eventData.DragDelta = Delta;
        ExecuteEvent(OnEndDragEvent);
    }

    private static Vector3 PointerPosition(PointerEventData data)
    {
        Camera camera = data.pressEventCamera != null ? data.pressEventCamera : Camera.main;
        Vector3 position = camera.ScreenToWorldPoint(data.position);
        position.z = 0;
        return position;
    }
}
