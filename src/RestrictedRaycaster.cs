using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A sprite raycaster that, while restricted, lets through only hits on a listed object or on one
/// below it.
/// </summary>
public class RestrictedRaycaster : SpriteRaycaster
{
    public List<GameObject> HittableObjects = new List<GameObject>();
    public bool RestrictionEnabled;

    protected RestrictedRaycaster()
    { }

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        int first = resultAppendList.Count;
        base.Raycast(eventData, resultAppendList);

        if (!RestrictionEnabled)
            return;

        for (int i = resultAppendList.Count - 1; i >= first; i--)
        {
            if (!IsHittable(resultAppendList[i].gameObject))
                resultAppendList.RemoveAt(i);
        }
    }

    private bool IsHittable(GameObject hit)
    {
        foreach (GameObject allowed in HittableObjects)
        {
            if (allowed != null && hit.transform.IsChildOf(allowed.transform))
                return true;
        }
        return false;
    }
}
