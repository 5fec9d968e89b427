/*
 * On pointer release, sends the OnClick message through BasicTrigger and then DisableHighLight to
 * the same recipient. ExecuteInEditMode also runs the recipient lookup in the editor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

[ExecuteInEditMode]
public class ClickUpTrigger : BasicTrigger, IPointerUpHandler
{
    /// <summary>
    /// Values serialized under the name CallName load into this field.
    /// </summary>
    [FormerlySerializedAs("CallName")]
    public string OnClick;

    public virtual void OnPointerUp(PointerEventData data)
    {
        ExecuteEvent(OnClick);
    }

    protected override void ExecuteEvent(string eventName)
    {
        base.ExecuteEvent(eventName);
        if (CallRecipient != null)
        {
            CallRecipient.GetComponent<MonoBehaviour>().SendMessage("DisableHighLight", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
