using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A click trigger with press feedback: it shrinks a little while pressed. A disabled button takes
/// no touch.
/// </summary>
public class ButtonScript : ClickTrigger, IPointerDownHandler, IPointerUpHandler
{
    protected Vector3 initialScale;

    protected virtual void Start()
    {
        initialScale = transform.localScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Select();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Deselect();
    }

    protected virtual void Select()
    {
        LeanTween.scale(gameObject, initialScale * 0.9f, 0.05f);
    }

    protected virtual void Deselect()
    {
        LeanTween.scale(gameObject, initialScale, 0.05f);
    }
}
