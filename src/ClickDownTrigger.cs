/*
 * On pointer down, sends the OnClick message through BasicTrigger and then DisableHighLight to the
 * same recipient. ExecuteInEditMode also runs the inherited OnEnable recipient lookup in the
 * editor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

[ExecuteInEditMode]
public class ClickDownTrigger : BasicTrigger, IPointerDownHandler
{
    /// <summary>
    /// Values serialized under the name CallName load into this field.
    /// </summary>
    [FormerlySerializedAs("CallName")]
    public string OnClick;

    public virtual void OnPointerDown(PointerEventData data)
    {
        ExecuteEvent(OnClick);
    }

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
