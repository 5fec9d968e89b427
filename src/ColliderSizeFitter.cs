/*
 * Keeps a BoxCollider2D matching its RectTransform's rect in size and center, in edit mode as
 * well, so the clickable area follows the rect. Update copies the rect only when the transform
 * reports hasChanged.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class ColliderSizeFitter : MonoBehaviour
{
    private RectTransform rectTransform;
    private BoxCollider2D boxCollider;

    void Start()
    {
        rectTransform = transform as RectTransform;
        boxCollider = collider2D as BoxCollider2D;
    }

    void Update()
    {
        if (rectTransform.hasChanged)
        {
            boxCollider.size = rectTransform.rect.size;
            boxCollider.center = rectTransform.rect.center;
        }
    }
}
