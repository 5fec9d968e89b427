using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Replaces the 2D raycaster's ordering so the sprite drawn on top receives the pointer first.
/// </summary>
public class SpriteRaycaster : Physics2DRaycaster
{
    protected SpriteRaycaster()
    { }

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        // Without a camera no ray can be built, so this module adds no results.
        if (eventCamera == null)
            return;

        var ray = eventCamera.ScreenPointToRay(eventData.position);
        // We always want to raycast against the near clip plane, not the far clip plane which Physics.RayIntersectAll uses as its default.
        var dist = eventCamera.farClipPlane - eventCamera.nearClipPlane;

        // finalEventMask combines the camera's culling mask with this raycaster's event mask.
        var hits = Physics2D.GetRayIntersectionAll(ray, dist, finalEventMask);
        PreprocessHits(ref hits);
        // With no hits, resultAppendList is left untouched and the pointer's world position is not
        // updated.
        if (hits != null && hits.Length != 0)
        {
            // Position and normal come from the first hit after sorting, the topmost sprite.
            eventData.worldPosition = hits[0].point;
            eventData.worldNormal = hits[0].normal;

            var targetGOList = new List<GameObject>();
            foreach (var t in hits)
            {
                targetGOList.Add(t.collider.gameObject);
            }

            for (int index = 0, iMax = targetGOList.Count; index < iMax; ++index)
            {
                // Only gameObject, module and index are set; other fields keep defaults, so the
                // EventSystem ranks these results by index, which follows the sorted order.
                RaycastResult result = new RaycastResult()
                {
                    gameObject = targetGOList[index],
                    module = this,
                    index = resultAppendList.Count,
                };

                resultAppendList.Add(result);
            }
        }
    }

    /// <summary>
    /// This method is called after Unity's Physics sorting.
    /// Allows to customize how the hits are sorted by overriding the passed array, or reordering how the results are appended to 'resultAppendList' in Raycast.
    /// The default behavior sorts the hits so that sprites drawn on top come first.
    /// </summary>
    /// <param name="hits">The array of hits returned by the raycast.</param>
    protected virtual void PreprocessHits(ref RaycastHit2D[] hits)
    {
        Array.Sort(hits, SpriteRaycastComparer);
    }


    /// <summary>
    /// Orders hits by sprite sorting layer, then sorting order, highest first; hits without a sprite go last.
    /// </summary>
    private static int SpriteRaycastComparer(RaycastHit2D lhs, RaycastHit2D rhs)
    {
        // GetComponent runs for both sides on every comparison.
        SpriteRenderer lhsSpriteRenderer = lhs.collider.gameObject.GetComponent<SpriteRenderer>();
        SpriteRenderer rhsSpriteRenderer = rhs.collider.gameObject.GetComponent<SpriteRenderer>();

        // Example: a hit without a SpriteRenderer against one with a renderer returns 1, placing
        // the renderer-less hit after it.
        if (lhsSpriteRenderer == null)
        {
            if (rhsSpriteRenderer == null)
                return 0;

            return 1;
        }
        else if (rhsSpriteRenderer == null)
        {
            return -1;
        }

        // Example: sortingLayerID 5 against 2 returns -1, so the first sorts ahead; equal IDs fall
        // through to sortingOrder.
        if (lhsSpriteRenderer.sortingLayerID > rhsSpriteRenderer.sortingLayerID)
            return -1;
        if (lhsSpriteRenderer.sortingLayerID < rhsSpriteRenderer.sortingLayerID)
            return 1;

        if (lhsSpriteRenderer.sortingOrder > rhsSpriteRenderer.sortingOrder)
            return -1;
        if (lhsSpriteRenderer.sortingOrder < rhsSpriteRenderer.sortingOrder)
            return 1;

        // Ties have no guaranteed order, since Array.Sort is not stable.
        return 0;
    }
}
