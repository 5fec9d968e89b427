/*
 * Moves this object toward a target position a little each frame. SetPositionDirect jumps straight
 * to the target, and StopMove holds the object where it is.
 */
using UnityEngine;

public class SmoothTranslate : MonoBehaviour
{
    public float Speed = 5f;

    private Vector2 targetPosition;

    public void OnEnable()
    {
        // Taking the current position keeps the object still when it is enabled.
        targetPosition = transform.position;
    }

    private void Update()
    {
        // Each frame covers Speed × deltaTime of the remaining gap: at 5 and 60 fps, that is about
        // 8% per frame. Passing through Vector2 sets z to 0.
        transform.position = Vector2.Lerp(transform.position, targetPosition, Speed * Time.deltaTime);
    }

    public void SetPosition(Vector3 position)
    {
        targetPosition = position;
    }

    public void SetPositionDirect(Vector3 position)
    {
        targetPosition = position;
        transform.position = targetPosition;
    }

    public void StopMove()
    {
        targetPosition = transform.position;
    }
}
