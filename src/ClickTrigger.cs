/*
 * On a full pointer click (press and release on this object), sends the OnClick message through
 * BasicTrigger and then a DisableHighLight message to the same recipient.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class ClickTrigger : BasicTrigger, IPointerClickHandler
{
    /// <summary>
    /// Values serialized under the name CallName load into this field.
    /// </summary>
    [FormerlySerializedAs("CallName")]
    public string OnClick;

    #region IPointerClickHandler implementation

    public virtual void OnPointerClick(PointerEventData data)
    {
        ExecuteEvent(OnClick);
    }
    #endregion

    protected override void ExecuteEvent(string eventName)
    {
        base.ExecuteEvent(eventName);
        // Checked again because the base call returns early when there is no recipient.
        if (CallRecipient != null)
        {
            CallRecipient.GetComponent<MonoBehaviour>().SendMessage("DisableHighLight", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
