/*
 * At Awake, puts this object's renderer on the named sorting layer and order, adding a
 * SpriteRenderer if the object has no renderer.
 */
using UnityEngine;

public class SortingLayer : MonoBehaviour
{	
    public string Name;
    public int Order;

    private void Awake()
    {
        UpdateSortingLayer();
    }

    /// <summary>
    /// This is public so the layer can be applied again after Name or Order changes.
    /// </summary>
    public void UpdateSortingLayer()
    {
        Renderer curRenderer = renderer;

        if (!curRenderer)
        {
            curRenderer = gameObject.AddComponent<SpriteRenderer>();
        }
        
        curRenderer.sortingLayerName = Name;
        curRenderer.sortingOrder = Order;
    }
}
