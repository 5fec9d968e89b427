/*
 * Maps the six 2D collision and trigger callbacks to event names set per object. Collision
 * callbacks wrap the Collision2D in a CollisionData, and trigger callbacks wrap the other collider
 * in a HitData. Send skips callbacks with no name set. Otherwise it stores the payload in the
 * inherited eventData and then calls ExecuteEvent with the name.
 */
using UnityEngine;

/// <summary>
/// Forwards the engine's collision and trigger callbacks as named events: collisions carry a
/// CollisionData, triggers a HitData with the other collider.
/// </summary>
public class CollisionTrigger : BasicTrigger
{
    public string CollisionEnter;
    public string CollisionStay;
    public string CollisionExit;
    public string TriggerEnter;
    public string TriggerStay;
    public string TriggerExit;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Send(CollisionEnter, new CollisionData { Collision = collision });
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        Send(CollisionStay, new CollisionData { Collision = collision });
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        Send(CollisionExit, new CollisionData { Collision = collision });
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Send(TriggerEnter, new HitData { Collider = other });
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        Send(TriggerStay, new HitData { Collider = other });
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        Send(TriggerExit, new HitData { Collider = other });
    }

    private void Send(string eventName, EventData data)
    {
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }
        // Stored before ExecuteEvent, which receives only the name.
        eventData = data;
        ExecuteEvent(eventName);
    }
}
