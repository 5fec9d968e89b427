/*
 * Shows one inventory item by scaling its sprite to fit a fixed square, and shows a highlight
 * child while selected. Emptiness means Item is null. SetItem(null) empties the slot at once,
 * while Free animates first and empties it afterwards.
 */
using UnityEngine;

public class InventorySlot : MonoBehaviour
{
    private GameObject container;
    private GameObject highlight;
    private float animationTime = 0.3f;

    public float SlotSize = 0.7f;

    [HideInInspector]
    public InventoryItem Item { get; private set; }
    [HideInInspector]
    public bool Empty { get { return Item == null; } }

    public void Awake()
    {
        container = transform.FindChild("container").gameObject;
        highlight = transform.FindChild("highlight").gameObject;
    }

    public void SetItem(InventoryItem item)
    {
        // Item is assigned before the null check, so SetItem(null) both clears the data and hides
        // the container.
        Item = item;

        if ( item != null )
        {
            container.GetComponent<SpriteRenderer>().sprite = item.Sprite;
            container.transform.localScale = Vector3.one;
            // The larger sprite side is fitted to SlotSize; with SlotSize 0.7, a 1.4 by 0.7 sprite
            // gets scale 0.5.
            float scale = SlotSize / Mathf.Max(item.Sprite.bounds.size.x, item.Sprite.bounds.size.y);
            container.transform.localScale = new Vector3(scale, scale);
            container.SetActive(true);

            // Starts from zero and grows to the fitted scale with an overshoot ease.
            container.transform.localScale = Vector3.zero;
            LeanTween.scale(container, new Vector3(scale, scale, scale), animationTime).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            container.SetActive(false);
        }
    }

    public void Select()
    {
        highlight.SetActive(true);
    }

    public void Deselect()
    {
        highlight.SetActive(false);
    }

    /// <summary>
    /// Item stays set until the 0.3-second tween ends, so Empty remains false during that time.
    /// </summary>
    public void Free()
    {
        LeanTween.scale(container, Vector3.zero, animationTime).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            SetItem(null);
            Deselect();
        });
    }
}
