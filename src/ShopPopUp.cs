/*
 * A popup that lists items from the AbstractShopProvider on the same object. The first Show fills
 * the Items grid with one copy of the ShopItem prefab per provider item, and later shows reuse
 * those copies. Clicking an item asks the provider to buy it. If the purchase succeeds, the item
 * colliders are disabled and the popup hides after 0.3 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPopUp : Popup
{
    private AbstractShopProvider ShopProvider;
    public GameObject ShopItem;

    public float LayoutPaddingY;

    protected GameObject Items;

    protected override void Awake()
    {
        base.Awake();
        // Content comes from Popup. Items must be its direct child named "Items", or Awake throws.
        Items = Content.transform.FindChild("Items").gameObject;

        ShopProvider = gameObject.GetComponent<AbstractShopProvider>();
    }

    public override void Show()
    {
        if (IsAnimating)
            return;

        base.Show();

        // Only an empty grid is filled, so items are created once per popup instance.
        if (Items.transform.childCount == 0)
            PrepareItems();

        SetButtonsActive(true);
    }

    public override void Hide()
    {
        base.Hide();
    }

    protected virtual void PrepareItems()
    {
        Vector2 size = Items.GetComponent<GridLayoutGroup>().cellSize;
        // Row height is the height of the prefab's Back child in world units plus LayoutPaddingY.
        // The cell width stays as it was.
        size.y = ShopItem.transform.FindChild("Back").renderer.bounds.size.y + LayoutPaddingY;
        Items.GetComponent<GridLayoutGroup>().cellSize = size;

        Item[] items = ShopProvider.CreateShopItems();

        for (int i = 0; i < items.Length; i++)
        {
            GameObject itemObj = (GameObject)Instantiate(ShopItem);
            itemObj.transform.SetParent(Items.transform);
            itemObj.transform.localScale = Vector3.one;
            // This popup's object becomes the trigger's CallRecipient. OnShopItemClick reads the
            // clicked ShopItem from the event's EventObject.
            itemObj.GetComponent<BasicTrigger>().CallRecipient = gameObject;
            itemObj.GetComponent<ShopItem>().Item = items[i];
        }

        LayoutRebuilder.MarkLayoutForRebuild(Items.transform as RectTransform);
    }

    private void RemoveChildren()
    {
        while (Items.transform.childCount > 0)
        {
            Debug.Log("count = " + Items.transform.childCount);
            // Destroy waits until the end of the frame, so only DestroyImmediate lowers childCount
            // inside this loop.
            DestroyImmediate(Items.transform.GetChild(0).gameObject);
        }
    }

    public void OnShopItemClick(EventData data)
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        Item item = data.EventObject.GetComponent<ShopItem>().Item;

        if (ShopProvider.TryToBuy(item))
        {
            // Colliders are turned off first so that no other item can be bought in the 0.3 s
            // before the popup closes.
            SetButtonsActive(false);
            Invoke("CloseShop", 0.3f);
        }
    }

    private void CloseShop()
    {
        Hide();
    }

    private void SetButtonsActive(bool isActive)
    {
        foreach (BoxCollider2D boxCollider2D in Items.transform.GetComponentsInChildren<BoxCollider2D>())
        {
            boxCollider2D.enabled = isActive;
        }
    }
}
