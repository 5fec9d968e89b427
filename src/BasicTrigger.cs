/*
 * Base for pointer triggers. OnEnable uses the scene's BaseView object as the recipient when none
 * is assigned. ExecuteEvent then sends the named message, carrying this object and Tag, to that
 * recipient.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BasicTrigger : MonoBehaviour
{
    public GameObject CallRecipient;
    public string Tag;
    /// <summary>
    /// A single EventData is reused for every event, so each call overwrites the fields a receiver
    /// saw on the previous one.
    /// </summary>
    protected EventData eventData = new EventData();

    protected virtual void OnEnable()
    {
        if (CallRecipient)
            return;
        var baseView = FindObjectOfType<BaseView>();
        CallRecipient = baseView != null ? baseView.gameObject : null;
    }

    protected virtual void ExecuteEvent(string eventName)
    {
        if (CallRecipient == null)
            return;
        eventData.EventObject = this.gameObject;
        eventData.Tag = Tag;
        CallRecipient.GetComponent<MonoBehaviour>().SendMessage(eventName, eventData, SendMessageOptions.DontRequireReceiver);
    }
}
