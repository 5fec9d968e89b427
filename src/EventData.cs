using UnityEngine;

/// <summary>
/// What a trigger sends with its event: the object that raised it and the trigger's Tag.
/// </summary>
public class EventData
{
    public GameObject EventObject;
    public string Tag;
    /// <summary>
    /// World-space movement of the last drag step; zero for other events.
    /// </summary>
    public Vector3 DragDelta;
}

/// <summary>
/// Sent for the engine's collision callbacks.
/// </summary>
public class CollisionData : EventData
{
    public Collision2D Collision;
}

/// <summary>
/// Sent for the engine's trigger callbacks: the other collider.
/// </summary>
public class HitData : EventData
{
    public Collider2D Collider;
}

public class SwipeData : EventData
{
    public enum Direction
    {
        NONE,
        UP,
        DOWN,
        LEFT,
        RIGHT
    }

    public Direction direction;
}
