/*
 * A popup close button that, when it starts, targets the nearest PopupBehaviour among its parents
 * with the "Hide" click action, and plays a click sound on each click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClosePopupButton : AlphaButtonScript {

    protected override void Start()
    {
        base.Start();
        this.CallRecipient = GetComponentInParent<PopupBehaviour>().gameObject;
        this.OnClick = "Hide";
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // The sound plays after the base class has handled the click.
        SoundManager.Instance.PlayClickSound();
    }
}
